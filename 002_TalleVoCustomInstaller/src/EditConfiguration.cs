using System;
using TalleVo.CustomInstaller.Generic;

namespace TalleVo.CustomInstaller
{
    /// <summary>
    /// Applies the environment file (Config_ENVIRONMENT.xml beside web.config) to the installed
    /// web.config.
    /// </summary>
    class EditConfiguration
    {
        public EditConfiguration()
        {

        }

        public void Install()
        {
            XmlConfigParser.EditConfigFile();
        }
    }
}
