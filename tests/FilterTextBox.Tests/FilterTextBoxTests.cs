/*
 * Tests FilterTextBox with xUnit by feeding characters straight into its protected OnKeyPress
 * through a subclass, and by reading private fields through reflection: the control's _ToolTip and
 * the tooltip_window inside Mono's ToolTip. The tests cover which character classes and lists let
 * a key in, how the lists follow CharacterCasing, when the error balloon is created, shown and
 * disposed, and how designer serialization and reset behave for properties marked with
 * DefaultValue.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

public class FilterTextBoxTests
{
    // Sends keys through the control's own OnKeyPress; true when the key is let in.
    class Box : FilterTextBox
    {
        public bool Key(char ch)
        {
            var e = new KeyPressEventArgs(ch);
            OnKeyPress(e);
            // The control sets Handled when it refuses a key, so acceptance is the negation.
            return !e.Handled;
        }

        public ToolTip Balloon
        {
            // This is null until a refused key creates a balloon, and the no-balloon test depends
            // on that.
            get { return (ToolTip)typeof(FilterTextBox).GetField("_ToolTip", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(this); }
        }
    }

    // The text that Mono's ToolTip shows in its window.
    static string Shown(ToolTip tip)
    {
        var window = (Control)typeof(ToolTip).GetField("tooltip_window", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(tip);
        // Visibility is checked first so that text left in a hidden window cannot pass as shown.
        Assert.True(window.Visible);
        return window.Text;
    }

    [Theory]
    [InlineData("AcceptsDigit", '5')]
    [InlineData("AcceptsLetter", 'a')]
    [InlineData("AcceptsPunctuation", '!')]
    public void EachClassIsRefusedWhenOffAndControlKeysAlwaysPass(string property, char ch)
    {
        var box = new Box();
        Assert.True(box.Key(ch));
        // A default box already refuses space, which falls outside the three default-on classes.
        Assert.False(box.Key(' '));
        typeof(FilterTextBox).GetProperty(property).SetValue(box, false);
        Assert.False(box.Key(ch));
        // Backspace still passes with the class off, so control keys get past the filters.
        Assert.True(box.Key('\b'));
    }

    [Fact]
    public void AcceptableLetsInAndUnAcceptableRefusesAndWins()
    {
        // With digits off, '5' and space get in only through AcceptableCharacters, and 'a' is
        // blocked even though letters are on.
        var box = new Box { AcceptsDigit = false, AcceptableCharacters = "5 ", UnAcceptableCharacters = "a" };
        Assert.True(box.Key('5'));
        Assert.True(box.Key(' '));
        Assert.False(box.Key('6'));
        Assert.False(box.Key('a'));
        Assert.True(box.Key('b'));
        box.AcceptableCharacters = "a";
        // 'a' stays refused while it is also on the acceptable list, because the unacceptable list
        // takes precedence.
        Assert.False(box.Key('a'));
    }

    [Fact]
    public void ListsAndKeysFollowCharacterCasing()
    {
        var box = new Box { AcceptableCharacters = "xY" };
        // The list was set before the casing, and switching to Upper rewrites the stored "xY" as
        // "XY".
        box.CharacterCasing = CharacterCasing.Upper;
        box.UnAcceptableCharacters = "q";
        Assert.Equal("XY", box.AcceptableCharacters);
        Assert.Equal("Q", box.UnAcceptableCharacters);
        Assert.False(box.Key('q'));

        // Switching to Lower recases the existing "Q" to "q", and the key 'Q' is lowered before
        // the lookup, so it is still refused.
        box.CharacterCasing = CharacterCasing.Lower;
        box.AcceptableCharacters = "AB";
        Assert.Equal("ab", box.AcceptableCharacters);
        Assert.Equal("q", box.UnAcceptableCharacters);
        Assert.False(box.Key('Q'));
    }

    [Fact]
    public void RefusedKeyShowsErrorBalloonWithTitleAndMessage()
    {
        using (var form = new Form())
        {
            var box = new Box { AcceptsDigit = false, ShowToolTip = true };
            form.Controls.Add(box);
            form.Show();
            // With no custom text set, the balloon uses a built-in title and a message that names
            // the refused character.
            box.Key('5');
            Assert.True(box.Balloon.IsBalloon);
            Assert.Equal(ToolTipIcon.Error, box.Balloon.ToolTipIcon);
            Assert.Equal("Character Vertification", box.Balloon.ToolTipTitle);
            Assert.Equal("5 is not valid character for this box", Shown(box.Balloon));

            box.ToolTipTitle = "Amount";
            box.ToolTipMessage = "digits only";
            // The custom title and message replace both defaults on the next refusal.
            box.Key('6');
            Assert.Equal("Amount", box.Balloon.ToolTipTitle);
            Assert.Equal("digits only", Shown(box.Balloon));
        }
    }

    [Fact]
    public void NoBalloonWhenShowToolTipIsOffOrTheKeyIsAccepted()
    {
        var box = new Box { AcceptsDigit = false };
        box.Key('5');
        Assert.Null(box.Balloon);
        box.ShowToolTip = true;
        // An accepted key creates no balloon, even with ShowToolTip on.
        box.Key('a');
        Assert.Null(box.Balloon);
    }

    [Fact]
    public void BalloonIsDisposedOnTheNextKeyAndOnLostFocus()
    {
        using (var form = new Form())
        {
            var box = new Box { AcceptsDigit = false, ShowToolTip = true };
            var other = new TextBox { Top = 40 };
            form.Controls.Add(box);
            form.Controls.Add(other);
            form.Show();
            box.Focus();

            bool onKey = false, onFocus = false;
            box.Key('5');
            box.Balloon.Disposed += delegate { onKey = true; };
            // The handler is attached to the balloon from the refused key, and the next key
            // disposes it even when that key is accepted.
            box.Key('a');
            Assert.True(onKey);

            box.Key('5');
            box.Balloon.Disposed += delegate { onFocus = true; };
            other.Focus();
            // DoEvents pumps the focus messages, so the lost-focus handling runs before the
            // assert.
            Application.DoEvents();
            Assert.True(onFocus);
        }
    }

    [Fact]
    public void PropertyGridSerializesOnlyChangedPropertiesAndResetsToTheConstructorsValue()
    {
        var fresh = new FilterTextBox();
        // Only public instance properties declared on FilterTextBox itself, and only those with a
        // DefaultValue attribute, are checked.
        foreach (var info in typeof(FilterTextBox).GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
        {
            if (info.GetCustomAttribute<DefaultValueAttribute>() == null)
                continue;
            var box = new FilterTextBox();
            var property = TypeDescriptor.GetProperties(box)[info.Name];
            var initial = property.GetValue(fresh);
            Assert.False(property.ShouldSerializeValue(box), info.Name);
            // Booleans are flipped and other values get "x" appended, so each new value differs
            // from the starting one.
            property.SetValue(box, initial is bool ? (object)!(bool)initial : initial + "x");
            Assert.True(property.ShouldSerializeValue(box), info.Name);
            property.ResetValue(box);
            // After a reset the value must equal what a freshly constructed box reports.
            Assert.Equal(initial, property.GetValue(box));
        }
    }
}
