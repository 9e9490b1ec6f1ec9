using System.Collections.Generic;
using ESRI.Production.Nautical.Utilities;

namespace ESRI.Production.Nautical.Metadata
{
    /// <summary>
    /// Orders metadata versions for S-57 export so that sorting ascending puts the most desirable
    /// version first: compiled ENC or CAD data, then lower edition and update numbers, with
    /// manuscripts and permanent base data last.
    /// </summary>
    class S57ExportSorter : Comparer<MetadataInfoCollection>
    {
        #region Overriden Class Methods

        /// <summary>
        /// Permanent base data is checked before anything else, so it sorts last whatever its
        /// edition; two permanent base items are ranked by edition and update between themselves.
        /// </summary>
        public override int Compare(MetadataInfoCollection x, MetadataInfoCollection y)
        {
            //Least Desireable: Permanent Base Manuscript

            //Permanent base orders should appear older then everything else except a permanent base manuscript
            if (x.CreationType == pltsNauticalCreationType.pltsPermanentBaseDataComp && y.CreationType != pltsNauticalCreationType.pltsPermanentBaseDataComp)
                return 1;
            else if (y.CreationType == pltsNauticalCreationType.pltsPermanentBaseDataComp && x.CreationType != pltsNauticalCreationType.pltsPermanentBaseDataComp)
                return -1;

            //Most DESIRABLE: Newest ENC followed by Newest Manuscript with the same Edition and Update numbers
            if (x.CreationType != y.CreationType)
            {
                // Only reached when the creation types differ, so an ENC or CAD item wins over any
                // other type regardless of edition or update; an ENC and a CAD item go on to the
                // edition.
                bool bXCompiled = x.CreationType == pltsNauticalCreationType.pltsCompiledENC ||
                                  x.CreationType == pltsNauticalCreationType.pltsCompiledCADData;
                bool bYCompiled = y.CreationType == pltsNauticalCreationType.pltsCompiledENC ||
                                  y.CreationType == pltsNauticalCreationType.pltsCompiledCADData;
                if (bXCompiled && !bYCompiled)
                   return -1;
                else if (bYCompiled && !bXCompiled)
                   return 1;
            }

            //Next Step: Compare editions - the higher edition is newer
            if (x.Edition > y.Edition)
                return 1;
            else if (y.Edition > x.Edition)
                return -1;

            //Next Step: Compare updates - newest update appears at the top of the list
            if (x.Update > y.Update)
                return 1;
            else if (y.Update > x.Update)
                return -1;

            // Final Step: Same edition, same updates
            //Data Comp Manuscript should appear OLDEST of all
            if (x.CreationType == pltsNauticalCreationType.pltsDataComp && y.CreationType != pltsNauticalCreationType.pltsDataComp)
                return 1;
            else if (y.CreationType == pltsNauticalCreationType.pltsDataComp && x.CreationType != pltsNauticalCreationType.pltsDataComp)
                return -1;
            // Same edition, same update and neither or both are data comp manuscripts, so the
            // two are treated as equal.
            return 0;
        }

        #endregion
    }

    /// <summary>
    /// Natural ordering used by plain Sort calls; unlike S57ExportSorter it ranks by edition,
    /// update and then the enum value of CreationType.
    /// </summary>
    class MetadataInfoCollection : System.IComparable<MetadataInfoCollection>
    {
        #region Class Constructors

        public MetadataInfoCollection(int iEdition, int iUpdate, pltsNauticalCreationType eCreationType, INauticalMetadataInfo ipNauticalMetadataInfo)
        {
            Edition = iEdition;
            Update = iUpdate;
            CreationType = eCreationType;
            NauticalMetadataInfo = ipNauticalMetadataInfo;
        }

        #endregion

        #region Class Properties

        public int Edition { get; private set; }
        public int Update { get; private set; }
        public pltsNauticalCreationType CreationType { get; private set; }
        public INauticalMetadataInfo NauticalMetadataInfo { get; private set; }

        #endregion

        #region IComparable<MetadataInfoCollection> Members

        /// <summary>
        /// Ascending order: edition 2 sorts before edition 3, and update 1 before update 4 within
        /// the same edition.
        /// </summary>
        public int CompareTo(MetadataInfoCollection other)
        {
            //Items without an edition appear after everything else
            if (this.Edition == 0 && other.Edition != 0) return 1;
            // Edition 0 counts as no edition; if both are 0 they are ranked by update and
            // creation type among themselves.
            if (other.Edition == 0 && this.Edition != 0) return -1;

            //Next Step: Compare editions - the higher edition is newer
            if (Edition.CompareTo(other.Edition) != 0)
                return Edition.CompareTo(other.Edition);

            //Next Step: Compare updates - newest update appears at the top of the list
            if (Update.CompareTo(other.Update) != 0)
                return Update.CompareTo(other.Update);

            //Final Step: Same edition, same updates - compare creation types
            if (CreationType.CompareTo(other.CreationType) != 0)
                return CreationType.CompareTo(other.CreationType);
            return 0;
        }

        #endregion
    }
}
