using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Antlr3.ST;
using Antlr3.ST.Language;
using torneTec.SystemDesk.Components.AutomationFacade;

namespace torneTec.SystemDesk.Libraries.BSWPluginBase.Automation
{
  /// <summary>
  /// Fills a StringTemplate with a module configuration, which is bound under the module name, plus
  /// any extra attributes, and writes the result either to a file or to a stream.
  /// </summary>
  public class TemplateAutomationHelper
  {
    #region Members

    private readonly string templateFileName;
    private readonly string outputFileName;
    private readonly string moduleName;
    private readonly IModuleConfiguration moduleConfiguration;
    private readonly Stream outputStream;

    private readonly Dictionary<string, object> attributes;

    #endregion

    #region Properties
    /// <summary>
    ///   Gets the name of the output file.
    /// </summary>
    public string OutputFileName
    {
      get { return outputFileName; }
    }
    #endregion

    #region Constructors

    public TemplateAutomationHelper(string templateFileName, IModuleConfiguration moduleConfiguration, string moduleName = null, Stream outputStream = null)
    {
      // templateFileName must be specified
      if (string.IsNullOrEmpty(templateFileName))
      {
        // An empty template name fails at construction time, before any file is opened.
        throw new FileNotFoundException();
      }

      // module configuration must be passed
      if (moduleConfiguration == null)
      {
        throw new ArgumentNullException();
      }

      this.templateFileName = templateFileName;
      this.moduleConfiguration = moduleConfiguration;
      // When no module name is given, the template sees the configuration under the last segment
      // of its definition path, for example "/A/B/Can" gives "Can".
      this.moduleName = string.IsNullOrEmpty(moduleName) ? GetDefinitionModuleName() : moduleName;
      this.outputStream = outputStream;

      // With a stream given, the output file name stays null and is never used.
      if (this.outputStream == null)
      {
        // the output file is the template file without its extension, such as .st or .stg
        this.outputFileName = Path.ChangeExtension(templateFileName, null);
      }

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
      // The first value stored under a name wins; a later call with the same name is ignored.
      if (!this.attributes.ContainsKey(name))
      {
        this.attributes.Add(name, attribute);
      }
    }

    private string GetDefinitionModuleName()
    {
      if (string.IsNullOrEmpty(this.moduleConfiguration.DefinitionReference))
      {
        return this.moduleConfiguration.Name;
      }
      else
      {
        // The path is trimmed and split on '/' with empty segments dropped, so a trailing slash
        // does not produce an empty name.
        return this.moduleConfiguration.DefinitionReference.Trim().Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries).LastOrDefault();
      }
    }

    /// <summary>
    ///   Creates output out of a passed template.
    /// </summary>
    public void ProcessTemplate()
    {
      // read template
      string templateData;
      using (StreamReader reader = new StreamReader(templateFileName))
      {
        templateData = reader.ReadToEnd();
      }

      // create StringTemplate
      StringTemplate template = new StringTemplate(templateData);

      // pass the module configuration to the template
      template.SetAttribute(this.moduleName, moduleConfiguration);

      // Extra attributes are set after the module attribute; an extra using the module name adds a
      // second value under that name instead of replacing it.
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

    /// <summary>Creates output using a template group</summary>
    public void ProcessTemplateGroup(string mainTemplate)
    {
      using (TextReader reader = new StreamReader(templateFileName))
      {
        // The group is parsed from the whole file with the default template lexer, and
        // mainTemplate selects the entry template inside it.
        StringTemplateGroup group = new StringTemplateGroup(reader, typeof(TemplateLexer));

        StringTemplate template = group.GetInstanceOf(mainTemplate);

        // pass the module configuration to the template
        template.SetAttribute(this.moduleName, moduleConfiguration);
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
      // The caller's stream stays open, so it can be read back or written again after processing.
      using (StreamWriter writer = new StreamWriter(outputStream, new UTF8Encoding(false, true), 1024, true))
      {
        writer.Write(template.ToString());
      }
    }

    #endregion
  }
}
