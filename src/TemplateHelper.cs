using System.IO;
using System.Text;
using System.Collections.Generic;
using Antlr3.ST;
using Antlr3.ST.Language;
using torneTec.CmnEcuConfigBaseServices;
using torneTec.SystemDesk.Entities.Systems;
using torneTec.SystemDesk.Entities.Systems.ConnectionAnalysis;

namespace torneTec.SystemDesk.Libraries.BSWPluginBase
{
    /// <summary>
    /// Wraps standard template processing functions into a helper class
    /// </summary>
    public class TemplateHelper
    {
        #region Members
        private readonly string templateFileName;
        private readonly string outputFileName;
        private readonly string moduleName;
        private readonly IModule module;
        private readonly Stream outputStream;
        private readonly Dictionary<string, object> attributes;
        #endregion

        #region Constructors


        /// <summary>
        /// Unlike the automation helper, this constructor does not check its arguments, so a null
        /// template name only fails when the output name is derived or the file is read.
        /// </summary>
        public TemplateHelper(string templateFileName, string moduleName, IModule module, Stream outputStream = null)
        {
            this.templateFileName = templateFileName;

            if (outputStream == null)
            {
                // the output file is the template file without its extension, such as .st or .stg
                this.outputFileName = Path.ChangeExtension(templateFileName, null);
            }

            this.moduleName = moduleName;
            this.module = module;
            this.outputStream = outputStream;
            this.attributes = new Dictionary<string, object>();
        }

        /// <summary>
        /// This overload always writes to a file; an empty output name falls back to the template
        /// path with its extension removed.
        /// </summary>
        public TemplateHelper(string templateFileName, string outputFileName, string moduleName, IModule module)
        {
            this.templateFileName = templateFileName;
            this.outputFileName = outputFileName;

            if (string.IsNullOrEmpty(outputFileName))
            {
                // the output file is the template file without its extension, such as .st or .stg
                this.outputFileName = Path.ChangeExtension(templateFileName, null);
            }

            this.moduleName = moduleName;
            this.module = module;
            this.outputStream = null;
            this.attributes = new Dictionary<string, object>();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds an additional attribute to the template.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="attribute">The attribute.</param>
        public void AddAttribute(string name, object attribute)
        {
            // The first value stored under a name wins; a later call with the same name is
            // ignored.
            if(!this.attributes.ContainsKey(name))
            {
                this.attributes.Add(name, attribute);
            }
        }

        /// <summary>
        /// Creates output out of a passed template.
        /// </summary>
        public void ProcessTemplate()
        {
            // read template
            string templateData = null;

            using (StreamReader reader = new StreamReader(templateFileName))
            {
                templateData = reader.ReadToEnd();
            }

            // create StringTemplate
            StringTemplate template = new StringTemplate(templateData);

            // pass the module configuration to the template
            template.SetAttribute(this.moduleName, module);

            // Extra attributes are set after the module attribute; an extra using the module name
            // adds a second value under that name instead of replacing it.
            foreach (KeyValuePair<string, object> attribute in this.attributes)
            {
                template.SetAttribute(attribute.Key, attribute.Value);
            }

            if (this.outputStream == null)
            {
                // output to file
                WriteTemplate(template, outputFileName, false);
            }
            else
            {
                // output to stream
                WriteTemplate(template, outputStream);
            }
        }

        /// <summary>
        /// Creates output using a template group
        /// </summary>
        public void ProcessTemplateGroup(string mainTemplate)
        {
          using (TextReader reader = new StreamReader(templateFileName))
          {
            // The group is parsed from the whole file, and mainTemplate selects the entry template
            // inside it.
            StringTemplateGroup group = new StringTemplateGroup(reader, typeof(TemplateLexer));

            StringTemplate template = group.GetInstanceOf(mainTemplate);

            // pass the module configuration to the template
            template.SetAttribute(this.moduleName, module);
            foreach (KeyValuePair<string, object> attribute in this.attributes)
            {
              template.SetAttribute(attribute.Key, attribute.Value);
            }

            if (this.outputStream == null)
            {
              WriteTemplate(template, outputFileName, false);
            }
            else
            {
              WriteTemplate(template, outputStream);
            }
        
          }
        }

        private static void WriteTemplate(StringTemplate template, string outputFilename, bool append = false)
        {
            // The output file is always overwritten, since append is passed as false.
            using (StreamWriter writer = new StreamWriter(outputFilename, append))
            {
                writer.Write(template.ToString());
            }
        }

        private static void WriteTemplate(StringTemplate template, Stream outputStream)
        {
            // The caller's stream stays open, so it can be reused afterwards.
            using (StreamWriter writer = new StreamWriter(outputStream, new UTF8Encoding(false, true), 1024, true))
            {
                writer.Write(template.ToString());
            }
        }
        #endregion

    }

    #region Delegates
    /// <summary>
    /// Implements the delegate of the AnalyzeSystem function that is called in AnalyzeSystemHelper.
    /// </summary>
    /// <param name="system">reference of the current system</param>
    /// <param name="analysisType">type of analysis</param>
    /// <returns>Flag determining whether validation succeeded</returns>
    public delegate bool AnalyzeSystemDelegate(SystemValue system, ConnectionAnalyzer.AnalysisType analysisType);
    #endregion
}
