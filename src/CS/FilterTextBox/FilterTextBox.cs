/*
 * A WinForms TextBox that filters typed characters in OnKeyPress. Every key starts out rejected,
 * and then rules run in a fixed order: control keys, then the digit, letter and punctuation flags,
 * then the accept list, and finally the deny list, which has the last word. Both lists are kept in
 * the same case as CharacterCasing, both when they are assigned and when the casing changes, so
 * they match the case-folded key. When a key is rejected and ShowToolTip is on, a balloon appears
 * beside the box, and it is disposed on the next key press or when focus is lost.
 */
using System;

namespace System.Windows.Forms
{
    public class FilterTextBox : TextBox
    {
        private string _AcceptChars;
        private string _DenyChars;
        private bool _AcceptsDigit;
        private bool _AcceptsLetter;
        private bool _AcceptsPunctuation;
        private bool _ShowToolTip;
        /// <summary>
        /// The balloon most recently created by ShowTT. It stays null until the first rejected key.
        /// </summary>
        private ToolTip _ToolTip;
        private string _ToolTipMessage;
        private string _ToolTipTitle;

        public FilterTextBox() : base()
        {
            _AcceptChars = "";
            _DenyChars = "";
            _AcceptsDigit = true;
            _AcceptsLetter = true;
            _AcceptsPunctuation = true;
            _ShowToolTip = false;
            _ToolTipTitle = "Character Vertification";
            _ToolTipMessage = "";
        }

        [System.ComponentModel.Description("user can insert this characters")]
        [System.ComponentModel.DefaultValue("")]
        [System.ComponentModel.Category("Behavior")]
        public string AcceptableCharacters
        {
            get { return _AcceptChars; }
            set
            {
                // The list is folded to the current casing so it matches the folded key in
                // OnKeyPress. For example, with Upper casing, assigning "ab" stores "AB".
                if (CharacterCasing == CharacterCasing.Lower)
                    _AcceptChars = value.ToLower();
                else if (CharacterCasing == CharacterCasing.Upper)
                    _AcceptChars = value.ToUpper();
                else
                    _AcceptChars = value;

            }
        }

        [System.ComponentModel.DefaultValue("")]
        [System.ComponentModel.Description("user can't input this characters")]
        [System.ComponentModel.Category("Behavior")]
        public string UnAcceptableCharacters
        {
            get { return _DenyChars; }
            set
            {
                // The deny list is folded the same way as the accept list so both lists compare
                // against the same folded key.
                if (CharacterCasing == CharacterCasing.Lower)
                    _DenyChars = value.ToLower();
                else if (CharacterCasing == CharacterCasing.Upper)
                    _DenyChars = value.ToUpper();
                else
                    _DenyChars = value;

            }
        }

        [System.ComponentModel.DefaultValue(true)]
        [System.ComponentModel.Category("Behavior")]
        [System.ComponentModel.Description("true if user can insert Digit in box")]
        public bool AcceptsDigit
        {
            get { return _AcceptsDigit; }
            set
            {
                _AcceptsDigit = value;
            }
        }

        [System.ComponentModel.Description("true if user can insert Letter in box")]
        [System.ComponentModel.Category("Behavior")]
        [System.ComponentModel.DefaultValue(true)]
        public bool AcceptsLetter
        {
            get { return _AcceptsLetter; }
            set
            {
                _AcceptsLetter = value;
            }
        }

        [System.ComponentModel.Category("Behavior")]
        [System.ComponentModel.Description("true if user can insert Punction in box")]
        [System.ComponentModel.DefaultValue(true)]
        public bool AcceptsPunctuation
        {
            get { return _AcceptsPunctuation; }
            set
            {
                _AcceptsPunctuation = value;
            }
        }

        [System.ComponentModel.DefaultValue(false)]
        [System.ComponentModel.Description("indicate show tooltip error for non valid characters or not")]
        [System.ComponentModel.Category("Behavior")]
        public bool ShowToolTip
        {
            get { return _ShowToolTip; }
            set { _ShowToolTip = value; }
        }

        [System.ComponentModel.Category("Behavior")]
        [System.ComponentModel.Description("Message for tooltip. empty means default message")]
        [System.ComponentModel.DefaultValue("")]
        public string ToolTipMessage
        {
            get { return _ToolTipMessage; }
            set { _ToolTipMessage = value; }
        }

        [System.ComponentModel.Category("Behavior")]
        [System.ComponentModel.Description("Title of tooltip when show error")]
        [System.ComponentModel.DefaultValue("Character Vertification")]
        public string ToolTipTitle
        {
            get { return _ToolTipTitle; }
            set { _ToolTipTitle = value; }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // Removes any balloon left from an earlier rejection before this key is judged.
            if (_ToolTip != null)
                _ToolTip.Dispose();

            // Handled set to true keeps the TextBox from inserting the character. Each rule below
            // either clears it or sets it again, so later rules override earlier ones.
            e.Handled = true;

            // Control characters such as Backspace pass whatever the three flags say, so editing
            // keeps working.
            if (Char.IsControl(e.KeyChar))
                e.Handled = false;

            if (_AcceptsDigit && Char.IsDigit(e.KeyChar))
                e.Handled = false;

            if (_AcceptsLetter && Char.IsLetter(e.KeyChar))
                e.Handled = false;

            if (_AcceptsPunctuation && Char.IsPunctuation(e.KeyChar))
                e.Handled = false;

            // The key is folded the way the box will display it before the list lookups. For
            // example, with Upper casing and "A" in the deny list, typing 'a' becomes 'A' and is
            // rejected.
            char ch = e.KeyChar;

            if (this.CharacterCasing == CharacterCasing.Upper)
                ch = Char.ToUpper(ch);
            else if (this.CharacterCasing == CharacterCasing.Lower)
                ch = Char.ToLower(ch);

            // The accept list can let in characters the flags shut out, for example "-" while
            // AcceptsPunctuation is false.
            if (_AcceptChars.Contains(ch.ToString()))
                e.Handled = false;

            // This check runs last, so the deny list beats the flags, the accept list and even
            // control characters.
            if (_DenyChars.Contains(ch.ToString()))
                e.Handled = true;

            // The message uses the character as typed, not the folded one.
            if (e.Handled && _ShowToolTip)
                ShowTT(e.KeyChar.ToString());

            base.OnKeyPress(e);
        }

        private void ShowTT(string ch)
        {
            string msg;
            // An empty ToolTipMessage falls back to a default text naming the rejected character.
            if (_ToolTipMessage.Length == 0)
                msg = ch + " is not valid character for this box";
            else
                msg = _ToolTipMessage;

            _ToolTip = new ToolTip();
            _ToolTip.ToolTipIcon = ToolTipIcon.Error;
            _ToolTip.IsBalloon = true;
            _ToolTip.ToolTipTitle = _ToolTipTitle;
            // Associates the tooltip with this control through a non-empty text, then clears that
            // text before the explicit Show.
            _ToolTip.SetToolTip(this, "a");
            _ToolTip.SetToolTip(this, "");
            // The offsets place the balloon at the box's bottom-right corner, relative to the
            // control.
            _ToolTip.Show(msg, this, this.Width, this.Height);

        }

        /// <summary>
        /// Hides the base property so that changing the casing also re-folds both lists. Switching
        /// back to Normal leaves the lists in their last folded case.
        /// </summary>
        public new CharacterCasing CharacterCasing
        {
            get
            { return base.CharacterCasing; }
            set
            {
                base.CharacterCasing = value;
                if (value == CharacterCasing.Lower)
                {
                    _AcceptChars = _AcceptChars.ToLower();
                    _DenyChars = _DenyChars.ToLower();
                }
                if (value == CharacterCasing.Upper)
                {
                    _AcceptChars = _AcceptChars.ToUpper();
                    _DenyChars = _DenyChars.ToUpper();
                }
            }
        }

        /// <summary>
        /// Leaving the box removes a balloon that would otherwise stay on screen.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            if (_ToolTip != null)
                _ToolTip.Dispose();

            base.OnLostFocus(e);
        }
    }
}
