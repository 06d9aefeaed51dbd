using System.Windows;

namespace MoneyContribution
{
    public partial class App : Application
    {
    }
}
