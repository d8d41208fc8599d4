/*
 * Tests the detail message box by answering its dialogs from a timer. AnswerDialogs runs code that
 * shows a box, lets a callback inspect each box and then confirms it, and Find picks a named
 * control from a box. Both tests check which parts of the box are shown for the given messages,
 * details, icon, options and help file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Telbetra.Framework.ApplicationServices.Windows;
using Xunit;

namespace Telbetra.Framework.ApplicationServices.Tests
{
    public class DetailMessageBoxTests
    {
        /// <summary>
        /// Runs <paramref name="action"/> while a timer of this thread hands every detail message box that opens to
        /// <paramref name="inspect"/>, then clicks its OK button; returns the captions of the boxes.
        /// </summary>
        internal static List<String> AnswerDialogs(Action action, Action<Form> inspect)
        {
            List<String> captions = new List<String>();
            // A Windows Forms timer ticks on this thread, so it fires while the modal box runs its
            // own message loop inside action.
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += (sender, e) =>
                {
                    // Taking a copy first matters because clicking OK closes the dialog and
                    // changes OpenForms; each box is matched by its type name.
                    foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.GetType().Name == "DetailMessageBoxDialog").ToArray())
                    {
                        captions.Add(dialog.Text);
                        inspect(dialog);
                        ((Button)dialog.AcceptButton).PerformClick();
                    }
                };
                timer.Start();
                action();
            }
            return captions;
        }

        /// <summary>
        /// Searches all nested controls, and Single throws unless exactly one control has the name.
        /// </summary>
        internal static Control Find(Form dialog, String name)
        {
            return dialog.Controls.Find(name, true).Single();
        }

        [Fact]
        public void ShowGivesTheDialogResultOfABoxWithCollapsibleDetails()
        {
            DialogResult result = DialogResult.None;
            List<String> captions = AnswerDialogs(
                () => result = DetailMessageBox.Show("Caption", new[] { "First", "Second" }, new[] { "Detail 1", "Detail 2" }, MessageBoxIcon.Warning),
                dialog =>
                {
                    // Each message line is followed by a line break in the label, the last one
                    // included.
                    Assert.Equal("First" + Environment.NewLine + "Second" + Environment.NewLine, Find(dialog, "m_LabelMessage").Text);
                    Assert.Equal(new[] { "Detail 1", "Detail 2" }, ((TextBox)Find(dialog, "m_TextBoxDetails")).Lines);
                    Assert.NotNull(((PictureBox)Find(dialog, "m_PictureBoxIcon")).Image);
                    Assert.False(Find(dialog, "m_ButtonHelp").Visible);

                    Control details = Find(dialog, "m_PanelDetails");
                    // Details start collapsed, and clicking the details button shows them.
                    Assert.False(details.Visible);
                    ((Button)Find(dialog, "m_ButtonDetails")).PerformClick();
                    Assert.True(details.Visible);
                    Assert.Equal("Details", Find(dialog, "m_ButtonDetails").Text);
                });

            Assert.Equal(new[] { "Caption" }, captions);
            // Confirming through the accept button gives OK.
            Assert.Equal(DialogResult.OK, result);
        }

        [Fact]
        public void OptionsAndHelpFileShowTheirParts()
        {
            AnswerDialogs(
                () => DetailMessageBox.Show("Caption", "Message", new String[0], MessageBoxIcon.None, DetailMessageBoxOptions.StartExpanded, "help.chm"),
                dialog =>
                {
                    // StartExpanded shows the details at once, even with no detail lines.
                    Assert.True(Find(dialog, "m_PanelDetails").Visible);
                    // MessageBoxIcon.None hides the icon.
                    Assert.False(Find(dialog, "m_PictureBoxIcon").Visible);
                    Assert.False(Find(dialog, "m_ButtonReport").Visible);
                    // Giving a help file makes the help button visible.
                    Assert.True(Find(dialog, "m_ButtonHelp").Visible);
                    Assert.Equal("Hilfe", Find(dialog, "m_ButtonHelp").Text);
                });
        }
    }
}
