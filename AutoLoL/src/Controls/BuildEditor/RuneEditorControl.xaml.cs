/*
 * Code-behind for the rune editor control; its constructor only loads the XAML layout.
 */
using System.Windows;
using System.Windows.Controls;
using AutoLoL.Entities;
using AutoLoL.Logic.Factories;

namespace AutoLoL.Controls.BuildEditor
{
    public partial class RuneEditorControl
    {
        public RuneEditorControl()
        {
            InitializeComponent();
        }
    }
}
