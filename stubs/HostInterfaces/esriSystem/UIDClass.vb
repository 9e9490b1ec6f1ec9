' Stand-in for the host's UID class (system library): a GUID ("{...}") or a ProgID held as text.
' Written in VB beside UID (the interface signatures of this project use UID).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.esriSystem
    <ComVisible(True), Guid("F09A92DA-90BF-4AAE-9438-F0BF68EABD9F"), ClassInterface(ClassInterfaceType.None)>
    Public Class UIDClass
        Implements UID, IUID

        Private m_value As Object
        Private m_subType As Integer

        Public Property Value As Object Implements IUID.Value
            Get
                Return m_value
            End Get
            Set(v As Object)
                m_value = v
            End Set
        End Property

        Public Property SubType As Integer Implements IUID.SubType
            Get
                Return m_subType
            End Get
            Set(v As Integer)
                m_subType = v
            End Set
        End Property

        Public Sub Generate() Implements IUID.Generate
            m_value = System.Guid.NewGuid().ToString("B").ToUpperInvariant()
        End Sub

        Public Function Compare(otherID As IUID) As Boolean Implements IUID.Compare
            If otherID Is Nothing Then Return False
            Return String.Equals(Convert.ToString(m_value), Convert.ToString(otherID.Value), StringComparison.OrdinalIgnoreCase) AndAlso m_subType = otherID.SubType
        End Function
    End Class
End Namespace
