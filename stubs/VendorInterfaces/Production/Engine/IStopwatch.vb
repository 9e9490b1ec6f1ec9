' Stand-in for the vendor framework's IStopwatch: time elapsed since Start, in seconds.
Namespace ESRI.Production.Engine
    Public Interface IStopwatch
        Sub Start()
        Sub [Stop]()
        ReadOnly Property ElapsedTimeInSeconds As Double
    End Interface
End Namespace
