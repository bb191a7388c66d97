using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Obrotro.PasswordManager.UI.Forms
{
    /// <summary>
    /// A view that shows an object's properties in a property grid: the property tasks bind the
    /// grid to their data object, and the policy wizard's confirmation page shows the new policy
    /// in it.
    /// </summary>
    internal class PropertyView : CustomUserControlBase
    {
        #region Fields
        private System.ComponentModel.Container components = null;
        private PropertyGrid m_grid;
        #endregion

        #region Constructor
        public PropertyView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            m_grid = new PropertyGrid();
            SuspendLayout();
            m_grid.Dock = DockStyle.Fill;
            m_grid.Name = "Grid";
            m_grid.ToolbarVisible = false;
            m_grid.HelpVisible = true;
            m_grid.PropertySort = PropertySort.Categorized;
            Controls.Add(m_grid);
            Name = "PropertyView";
            Size = new System.Drawing.Size(400, 300);
            ResumeLayout(false);
        }
        #endregion

        #region Properties
        /// <summary>
        /// The grid that shows the properties of its SelectedObject.
        /// </summary>
        public PropertyGrid Grid
        {
            get { return m_grid; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Lets the view itself take the focus (in a wizard page's tab order), or not (in the
        /// console's result pane, where only the grid does).
        /// </summary>
        public void MakeSelectable(bool selectable)
        {
            SetStyle(ControlStyles.Selectable, selectable);
            TabStop = selectable;
        }
        #endregion
    }
}
