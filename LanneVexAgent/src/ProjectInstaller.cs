/*
 * Service installer marked with RunInstaller, so install tools run the installers that
 * InitializeComponent registers.
 */
using System.ComponentModel;
using System.Configuration.Install;

namespace LanneVexAgent
{
    [RunInstaller(true)]
    public partial class ProjectInstaller : Installer
    {
        public ProjectInstaller()
        {
            InitializeComponent();
        }
    }
}
