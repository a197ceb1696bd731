/*
 * Runs the generator as an MSBuild task. The three required properties are copied into a
 * ComponentWriterConfig and passed to ComponentWriter.Write, and its result becomes the task's
 * success.
 */
using System;
using Microsoft.Build.Utilities;
using Microsoft.Build.Framework;

namespace Wellaria.ComponentWriter
{
    public class ComponentWriterTask: Task
    {
        // Properties

        [Required]
        public string SourceDirectory
        {
            get { return m_SourceDirectory; }
            set { m_SourceDirectory = value; }
        }
        private string m_SourceDirectory;

        [Required]
        public string OutputFile
        {
            get { return m_OutputFile; }
            set { m_OutputFile = value; }
        }
        private string m_OutputFile;

        /// <summary>
        /// MSBuild requires this property, so -skip is the way to leave the upgrade file alone.
        /// </summary>
        [Required]
        public string UgradeFile
        {
            get { return m_UgradeFile; }
            set { m_UgradeFile = value; }
        }
        private string m_UgradeFile;

        public override bool Execute()
        {
            ComponentWriterConfig config = new ComponentWriterConfig();
            config.SourceDirectory = this.SourceDirectory;
            config.OutputFile = this.OutputFile;
            config.UgradeFile = this.UgradeFile;

            // An empty value fails the task without logging any message.
            if (String.IsNullOrEmpty(config.SourceDirectory) ||
                String.IsNullOrEmpty(config.OutputFile) ||
                String.IsNullOrEmpty(config.UgradeFile))
            {
                return false;
            }
            else
            {
                try
                {
                    ComponentWriter compWriter = new ComponentWriter();
                    return compWriter.Write(config);
                }
                catch (Exception ex)
                {
                    // Exceptions from scanning, writing or the upgrade XML are logged as build
                    // errors, and the task then reports failure.
                    Log.LogErrorFromException(ex);
                    return false;
                }
            }
        }
    }
}
