/*
 * Builds one window holding two FilterTextBox controls, each set up only through its filter and
 * tooltip properties, and runs it as the application's message loop.
 */
using System;
using System.Windows.Forms;

// One form with two FilterTextBoxes: an amount (digits and '.') and an upper-case code without digits, 'Q' or 'Z'.
static class Program
{
    [STAThread]
    static void Main()
    {
        var amount = new FilterTextBox { Left = 10, Top = 10, Width = 200, TabIndex = 0 };
        amount.AcceptsLetter = false;
        amount.AcceptsPunctuation = false;
        // Letters and punctuation are switched off, so '.' gets in only because it is on the
        // acceptable list.
        amount.AcceptableCharacters = ".";
        amount.ShowToolTip = true;

        var code = new FilterTextBox { Left = 10, Top = 80, Width = 200, TabIndex = 1 };
        code.CharacterCasing = CharacterCasing.Upper;
        code.AcceptsDigit = false;
        // Under upper casing this list is stored as "QZ", and typed keys are cased the same way,
        // so both q and Q are refused.
        code.UnAcceptableCharacters = "qz";
        code.ShowToolTip = true;
        code.ToolTipTitle = "Code";
        code.ToolTipMessage = "letters only, and no Q or Z";

        var form = new Form { Text = "FilterTextBox example", Width = 320, Height = 200 };
        form.Controls.Add(amount);
        form.Controls.Add(code);
        Application.Run(form);
    }
}
