using System.Windows;

namespace ElineApp
{
    public partial class App : Application
    {
    }
}
