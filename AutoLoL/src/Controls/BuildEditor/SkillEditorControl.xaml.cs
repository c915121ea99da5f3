/*
 * Code-behind for the skill editor control, whose constructor only builds the layout declared in
 * its XAML.
 */
#region

using System.Windows;
using System.Windows.Controls;

#endregion

namespace AutoLoL.Controls.BuildEditor
{
    /// <summary>
    ///     Interaction logic for SkillEditorControl.xaml
    /// </summary>
    public partial class SkillEditorControl : UserControl
    {
        public SkillEditorControl()
        {
            InitializeComponent();
        }
    }
}
