// Stand-in for the control suite's grid layout initialisation handler.
namespace Infragistics.Win.UltraWinGrid
{
    public delegate void InitializeLayoutEventHandler(object sender, InitializeLayoutEventArgs e);
}
