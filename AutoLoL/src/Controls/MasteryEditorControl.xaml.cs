/*
 * Hosts an editor for a MasteryBuild: the control creates a MasteryEditorViewModel from the build
 * and makes it its DataContext. The view model wraps each of the build's mastery trees in its own
 * MasteryTreeControl and collects them in an observable list for the XAML to bind to. The build
 * stays reachable from the control through the view model.
 */
using AutoLoL.Entities;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace AutoLoL.Controls
{
    public partial class MasteryEditorControl : UserControl
    {
        public MasteryEditorControl(MasteryBuild masteryBuild)
        {
            InitializeComponent();
            ViewModel = new MasteryEditorViewModel(masteryBuild);
            // Bindings in the XAML resolve against the view model, so this has to follow its
            // creation.
            this.DataContext = ViewModel;
        }

        public MasteryEditorViewModel ViewModel
        {
            get { return (MasteryEditorViewModel)GetValue(ViewModelProperty); }
            set { SetValue(ViewModelProperty, value); }
        }

        public MasteryBuild MasteryBuild
        {
            get { return ViewModel.MasteryBuild; }
        }

        public static DependencyProperty ViewModelProperty =
            DependencyProperty.Register
            (
                "ViewModel",
                typeof(MasteryEditorViewModel),
                typeof(MasteryEditorControl)
            );
    }

    public class MasteryEditorViewModel : DependencyObject
    {
        public MasteryEditorViewModel(MasteryBuild masteryBuild)
        {
            // In the designer nothing is built, so MasteryBuild and MasteryTreeControls stay null
            // there.
            bool isInDesignMode = DesignerProperties.GetIsInDesignMode(this);
            if (!isInDesignMode)
            {
                MasteryBuild = masteryBuild;
                MasteryTreeControls = new System.Collections.ObjectModel.ObservableCollection<MasteryTreeControl>();
                foreach (var masteryTree in MasteryBuild.MasteryTrees)
                {
                    var masteryTreeControl = new MasteryTreeControl(masteryTree);
                    MasteryTreeControls.Add(masteryTreeControl);
                }
            }
        }

        public MasteryBuild MasteryBuild { get; private set; }
        public System.Collections.ObjectModel.ObservableCollection<MasteryTreeControl> MasteryTreeControls { get; private set; }
    }
}
