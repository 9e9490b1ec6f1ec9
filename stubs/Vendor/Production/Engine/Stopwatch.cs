// Stand-in for the vendor framework's Stopwatch: time elapsed since Start, in seconds.
namespace ESRI.Production.Engine
{
    public class Stopwatch
    {
        private readonly System.Diagnostics.Stopwatch m_watch = new System.Diagnostics.Stopwatch();

        public void Start() { m_watch.Start(); }
        public void Stop() { m_watch.Stop(); }
        public double ElapsedTimeInSeconds { get { return m_watch.Elapsed.TotalSeconds; } }
    }
}
