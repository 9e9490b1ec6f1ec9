// Stand-in for the vendor framework's Stopwatch coclass behind IStopwatch.
namespace ESRI.Production.Engine
{
    public class StopwatchClass : Stopwatch, IStopwatch
    {
    }
}
