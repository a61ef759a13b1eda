/*
 * Wizard step with no controls of its own: the constructor puts a caption text in Tag, and the
 * Init override does nothing.
 */
using System;
using System.Windows.Forms;

using FileOrganiser.Controls;
using FileOrganiser.Actions;
using FileOrganiser.Cultures;
using FileOrganiser.Classes;

namespace FileOrganiser.Wizzards
{
    public partial class ChooseActions : UIControl
    {
        public ChooseActions()
        {
            InitializeComponent();
            this.Tag = "Choose Action";
        }

        public override void Init()
        {
        }
    }
}
