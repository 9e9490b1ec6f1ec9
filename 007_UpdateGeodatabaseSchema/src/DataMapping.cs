/*
 * Holds one source-to-destination name pair and a flag saying whether it may be removed; all three
 * values are fixed at construction.
 */
namespace UpdateGeodatabaseSchema
{
    public class DataMapping
    {
        public string Source { get; private set; }

        public string Destination { get; private set; }

        public bool CanRemove { get; private set; }

        public DataMapping(string sSource, string sDestination, bool blnCanRemove = true)
        {
            this.Source = sSource;
            this.Destination = sDestination;
            this.CanRemove = blnCanRemove;
        }

        /// <summary>
        /// Renders as "Source,Destination", for example "A,B"; CanRemove is left out.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0},{1}", this.Source, this.Destination);
        }
    }
}
