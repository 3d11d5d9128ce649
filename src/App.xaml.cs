using System.Windows;
using System.Windows.Controls;

namespace RSDataBaseNPCEdit
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App
    {
        
    }
}
