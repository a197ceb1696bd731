/*
 * Carries the three paths from the console or MSBuild entry point into ComponentWriter.Write as
 * plain properties, without any checks.
 */
namespace Wellaria.ComponentWriter
{
    class ComponentWriterConfig
    {
        public ComponentWriterConfig() { }

        // Properties

        public string SourceDirectory
        {
            get { return m_SourceDirectory; }
            set { m_SourceDirectory = value; }
        }
        private string m_SourceDirectory;

        public string OutputFile
        {
            get { return m_OutputFile; }
            set { m_OutputFile = value; }
        }
        private string m_OutputFile;

        /// <summary>
        /// The text -skip here makes Write leave the upgrade file untouched.
        /// </summary>
        public string UgradeFile
        {
            get { return m_UgradeFile; }
            set { m_UgradeFile = value; }
        }
        private string m_UgradeFile;
    }
}
