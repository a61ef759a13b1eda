using System;
using System.Windows.Forms;

using FileOrganiser.Controls;
using FileOrganiser.Actions;
using Filenames = FileOrganiser.Actions.Filenames;
using FileOrganiser.Cultures;
using FileOrganiser.Classes;
using FileOrganiser.Backend;

namespace FileOrganiser.Wizzards
{
    public partial class ChooseActions : UIControl
    {
        public ChooseActions()
        {
            InitializeComponent();
            this.Tag = "Choose Action";
        }

        /// <summary>
        /// Init does nothing, so showing this step prepares no state.
        /// </summary>
        public override void Init()
        {
        }
    }
}
