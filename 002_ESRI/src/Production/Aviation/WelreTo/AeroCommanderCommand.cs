/*
 * Registers a COM-visible toolbar command that opens the Aero Commander form as a modal dialog.
 * The command is enabled only when both the base command and an enable checker agree. The
 * constructor fills the base command's display and help fields and configures the checker, which
 * Enabled then consults each time it is asked. The class also holds a generic helper that
 * instantiates every class registered under a component category and keeps those castable to a
 * requested type, and a private routine that reads the last feature of the ATS routes feature
 * class.
 */
using System;
using System.Runtime.InteropServices;
using ESRI.Production.Aeronautical.Desktop.Commands;
using System.Windows.Forms;
using ESRI.Production.Aeronautical.Desktop.Utilities;
using System.Data.OleDb;
using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine;
using ESRI.ArcGIS.Geodatabase;
using System.Collections.Generic;
using ESRI.Production.Aeronautical.Engine.Utilities;

namespace ESRI.Production.Aviation.WelreTo
{
    [Guid("9100000D-45B6-476F-AAFF-660126931722")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class AeroCommanderCommand : AeroBaseMxCommand
    {
        private ComAeroEnableChecker m_oEnableChecker;
        public AeroCommanderCommand()
            : base("ESRI.Production.Aviation.WelreTo.Images.Aero_AeroCommander1.png")
        {
            base.m_category = Constants.BELVEDORCategory;
            base.m_caption = Properties.Resources.AeroCommanderCaption;
            // m_name is derived from the category and caption assigned just above, so they must be
            // set first; changing either resource changes the command name.
            base.m_name = base.m_category + "_" + base.m_caption;
            base.m_message = Properties.Resources.AeroCommanderMessage;
            base.m_toolTip = Properties.Resources.AeroCommanderCaption;
            base.m_helpID = 35037;

            this.m_oEnableChecker = new ComAeroEnableChecker();
            // Enable rules set here: the command is available only for the ZalteLio production model
            // and is disabled while an edit session is open.
            this.m_oEnableChecker.EnableIfAeroPDModelZalteLio = true;
            this.m_oEnableChecker.DisableIfEditSessionInProgress = true;
        }

        public override bool Enabled
        {
            get
            {
                // Both checks must pass; the && skips the checker entirely when the base already
                // reports the command disabled.
                return base.Enabled && m_oEnableChecker.CheckEnableConditions();
            }
        }

        public override void OnClick()
        {
            try
            {
                Forms.AeroCommanderForm frm = new Forms.AeroCommanderForm();
                //set the size of the form.icon.
                IntPtr hicon = this.m_bitmap.GetHicon();
                System.Drawing.Icon userIcon = System.Drawing.Icon.FromHandle(hicon);
                // Icon.FromHandle wraps the HICON made from the command's bitmap, and the form
                // receives a clone of that wrapper rather than the wrapper itself.
                frm.Icon = userIcon.Clone() as System.Drawing.Icon;
                frm.ShowIcon = true;

                // ShowDialog blocks until the form closes; any exception raised while building or
                // showing the form goes to the handler tagged with this class's namespace.
                frm.ShowDialog();
            }
            catch (Exception err)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, err);
            }
        }

        /// <summary>
        /// Returns the last feature the cursor yields from the ATS routes feature class, or null
        /// when reading it fails.
        /// </summary>
        private static IFeature GetFeature()
        {
            // The feature class is opened from the production database workspace, and the null
            // query filter makes the search return every feature.
            IFeatureClass FClass = GeodatabaseUtilities.Workspace_OpenFeatureClass(AeroReferenceUtilities.ProductionDatabase.Workspace, "ATSRoutes");
            IQueryFilter qFilter = null;
            IFeatureCursor FCur = FClass.Search(qFilter, false);
            IFeature Feat = FCur.NextFeature();

            IStopwatch stopwatch = new StopwatchClass();
            stopwatch.Start();

            // Leaves the loop at the end of the cursor, keeping the last feature read in Feat.
            IFeature NextFeat = Feat;
            while (NextFeat != null)
            {
                Feat = NextFeat;
                NextFeat = FCur.NextFeature();
            }
            // With an empty feature class Feat is null, so the field lookup throws; the catch then
            // has nothing to release, and the method returns null.
            try
            {
                int fIndex = Feat.Fields.FindField("ats_ident");
                for (int i = 0; i < 10; i++)
                {
                    string ats_ident = Feat.get_Value(fIndex) as string;
                }

                MessageBox.Show(stopwatch.ElapsedTimeInSeconds.ToString());
                return Feat;
            }
            catch
            {
                // Runs only when the try block fails, so a returned feature stays usable.
                if (Feat != null)
                {
                    Marshal.ReleaseComObject(Feat);
                    Feat = null;
                }
            }

            return null;
        }

        /// <summary>
        /// Creates one instance of each class registered under the given component category and
        /// keeps the instances that cast to T. A class that cannot be created or cast is reported
        /// through the handler and skipped. The returned list therefore holds only the successes
        /// and is empty when none succeed.
        /// </summary>
        public static List<T> GetList<T>(Guid inCompCatGuid)
        {
            List<T> theList = null;

            try
            {
                theList = new List<T>();

                IComponentCategoryEnum oEnum = CategoryManager.GetCLSIDsInCategory(inCompCatGuid);
                oEnum.Reset();
                while (oEnum.MoveNext())
                {
                    Guid theGuid = (Guid)oEnum.Current;

                    object theObject = new object();
                    try
                    {
                        //Get an instance of the class for this CLSID
                        theObject = RegistryHelper.CreateObjectFromCLSID(theGuid);

                        if (theObject != null)
                        {
                            try
                            {
                                //Create an instance of the class and cast to T
                                T item = (T)theObject;
                                if (item != null)
                                {
                                    theList.Add(item);
                                }
                            }
                            catch (Exception e1)
                            {
                                ExceptionHandler.HandleException("test", e1);
                            }
                        }
                    }
                    catch (Exception e1)
                    {
                        ExceptionHandler.HandleException("test", e1);
                    }

                }

            }
            catch (Exception e1)
            {
                ExceptionHandler.HandleException("test", e1);
            }

            return theList;
        }
   }
}
