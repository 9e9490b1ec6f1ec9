/*
 * Holds a UID, a limitation type and remarks text. All three are set once by the constructor and
 * are read-only outside the class.
 */
namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    internal class NavUsageLimitRelationship
    {
        public string UID {get; private set; }
        public string LimitationType {get; private set;}
        public string Remarks {get; private set;}

        public NavUsageLimitRelationship(string uid, string limitType, string remarks)
        {
            UID = uid;
            LimitationType = limitType;
            Remarks = remarks;
        }

    }
}
