/*
 * Adds and removes the labels of the product name definition page, keeping them in a list in
 * creation order alongside the page's Controls collection. Each label is placed at x 20 with width
 * 300 and a y position given by the caller.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ESRI.Production.Nautical.Dialogs
{
    class NPWPropertyControlLabelArray: System.Collections.CollectionBase
    {
        #region Constants

        private const int LBL_X = 20;
        private const int LBL_WIDTH = 300;

        #endregion

        #region Members

        private NewProductS57ProductNameDefinitionPage m_oNewProductDialog;

        #endregion

        #region Constructors

        public NPWPropertyControlLabelArray(
            NewProductS57ProductNameDefinitionPage newProductDialog)
        {
            m_oNewProductDialog = newProductDialog;
        }
        #endregion

        #region Public Methods

        public void AddControlLabel(string sLabelText, int iLocationY)
        {
            Label oNewLbl = new Label();
            List.Add(oNewLbl);
            m_oNewProductDialog.Controls.Add(oNewLbl);

            
            // Tag holds the label's position in the list.
            oNewLbl.Tag = this.Count - 1;
            oNewLbl.Location = new Point(LBL_X, iLocationY);
            oNewLbl.Text = sLabelText;
            oNewLbl.Width = LBL_WIDTH;

}

        #endregion

        #region Properties

        public Label this[int index]
        {
            get
            {
                return ((Label)(List[index]));
            }
        }

        #endregion
        #region Public Methods
        public void RemoveControlLabels()
        {
            // Removes from the end so earlier indexes stay valid, taking each label off both the
            // page and the list.
            while (this.Count > 0)
            {
                m_oNewProductDialog.Controls.Remove(this[this.Count - 1]);
                List.RemoveAt(this.Count - 1);
            }
        }
        #endregion     //Public Methods
    }
}
