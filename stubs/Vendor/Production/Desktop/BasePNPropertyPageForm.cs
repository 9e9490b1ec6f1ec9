// Stand-in for the vendor framework's product navigator property page form: a property page form that is
// given the whole set of selected catalog entries (Initialize/Apply take the set); a single object is
// handed on as a set of one.
using ESRI.ArcGIS.esriSystem;

namespace ESRI.Production.Desktop
{
    public class BasePNPropertyPageForm : BasePropertyPageForm
    {
        public virtual void Initialize(ISet ipObjects)
        {
        }

        public virtual void Apply(ISet ipObjects)
        {
        }

        public override void Initialize(object ipUnknown)
        {
            Initialize(AsSet(ipUnknown));
        }

        public override void Apply(object ipUnknown)
        {
            Apply(AsSet(ipUnknown));
        }

        private static ISet AsSet(object ipUnknown)
        {
            ISet ipSet = ipUnknown as ISet;
            if (ipSet != null || ipUnknown == null)
                return ipSet;
            ipSet = new SetClass();
            ipSet.Add(ipUnknown);
            return ipSet;
        }
    }
}
