/*
 * Runs the two template helpers against real files in a temporary directory.
 * TemplateAutomationHelper renders an automation module configuration and TemplateHelper renders a
 * Module. Either helper writes a single template's output next to the template, or writes a
 * template group's output to a caller's stream. WriteTemplate places each template in the
 * directory, and Read decodes what a stream received.
 */
using System;
using System.IO;
using torneTec.CmnEcuConfigBaseServices;
using torneTec.SystemDesk.Libraries.BSWPluginBase;
using torneTec.SystemDesk.Libraries.BSWPluginBase.Automation;
using Xunit;

namespace BSWPluginBase.Tests
{
    public class TemplateTests : IDisposable
    {
        /// <summary>
        /// A StringTemplate group whose main template prints the Com attribute's name and the
        /// Version attribute joined by dots, so {4, 2} renders as "Com 4.2".
        /// </summary>
        private const string Group = "group Cfg;\nmain(Com, Version) ::= <<\n$Com.Name$ $Version; separator=\".\"$\n>>\n";

        /// <summary>
        /// xUnit creates a new instance per test, so each test gets its own directory, and Dispose
        /// deletes that directory with everything in it.
        /// </summary>
        private readonly string directory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        public void Dispose()
        {
            Directory.Delete(directory, true);
        }

        private string WriteTemplate(string fileName, string text)
        {
            string path = Path.Combine(directory, fileName);
            File.WriteAllText(path, text);
            return path;
        }

        private static string Read(MemoryStream stream)
        {
            return System.Text.Encoding.UTF8.GetString(stream.ToArray());
        }

        #region Module configuration

        [Fact]
        public void TemplateAutomationHelper_RendersTheModuleConfiguration()
        {
            var com = AutomationModel.NewEcuConfiguration().AddModule("Com");
            var fileHelper = new TemplateAutomationHelper(WriteTemplate("Com_Cfg.h.st", "#define $Com.Name$_$Extra$"), com);
            // The output shows that only the first value added under a name is used.
            fileHelper.AddAttribute("Extra", "ON");
            fileHelper.AddAttribute("Extra", "OFF");
            fileHelper.ProcessTemplate();

            // Without a stream, the output goes next to the template and is named after it minus
            // the ".st" extension.
            Assert.Equal(Path.Combine(directory, "Com_Cfg.h"), fileHelper.OutputFileName);
            Assert.Equal("#define Com_ON", File.ReadAllText(fileHelper.OutputFileName));

            var stream = new MemoryStream();
            var groupHelper = new TemplateAutomationHelper(WriteTemplate("Com.stg", Group), com, null, stream);
            groupHelper.AddAttribute("Version", new[] { 4, 2 });
            groupHelper.ProcessTemplateGroup("main");

            // With a stream there is no output file, and writing to the stream afterwards shows
            // that the helper leaves it open.
            Assert.Null(groupHelper.OutputFileName);
            stream.WriteByte((byte)'!');
            Assert.Equal("Com 4.2!", Read(stream));

            // Only the template's own extension is dropped, and the template is not overwritten.
            string plainTemplate = WriteTemplate("Com_Cfg.stack.h.tmpl", "$Com.Name$");
            var plainHelper = new TemplateAutomationHelper(plainTemplate, com);
            plainHelper.ProcessTemplate();
            Assert.Equal(Path.Combine(directory, "Com_Cfg.stack.h"), plainHelper.OutputFileName);
            Assert.Equal("$Com.Name$", File.ReadAllText(plainTemplate));
        }

        [Fact]
        public void TemplateAutomationHelper_RefusesAnEmptyTemplateNameAndNoModuleConfiguration()
        {
            var com = AutomationModel.NewEcuConfiguration().AddModule("Com");

            // An empty template name fails as a missing file, while a null module configuration is
            // rejected as a null argument.
            Assert.Throws<FileNotFoundException>(() => new TemplateAutomationHelper("", com));
            Assert.Throws<ArgumentNullException>(() => new TemplateAutomationHelper("Com.st", null));
        }

        [Fact]
        public void TemplateAutomationHelper_BindsTheModuleUnderTheGivenNameOrItsDefinitionName()
        {
            var ecuConfiguration = AutomationModel.NewEcuConfiguration();
            var canIf = ecuConfiguration.ModuleConfigurations.Add("CanIf.arxml", "/Vendor/CanIf");
            ((torneTec.SystemDesk.Components.AutomationFacade.ModuleConfiguration)canIf).Name = "CanIf_Instance";
            string template = WriteTemplate("CanIf.st", "$CanIf.Name$|$Module.Name$");

            var byDefinition = new MemoryStream();
            // Without a name, the module is bound under the last segment of its definition path,
            // CanIf, and not under its own name. With "Module" it is bound under that name
            // instead, and $CanIf.Name$ renders empty.
            new TemplateAutomationHelper(template, canIf, null, byDefinition).ProcessTemplate();
            var byName = new MemoryStream();
            new TemplateAutomationHelper(template, canIf, "Module", byName).ProcessTemplate();

            Assert.Equal("CanIf_Instance|", Read(byDefinition));
            Assert.Equal("|CanIf_Instance", Read(byName));
        }

        #endregion

        #region Module

        [Fact]
        public void TemplateHelper_RendersTheModule()
        {
            var module = new Module("Com");
            var fileHelper = new TemplateHelper(WriteTemplate("Com.c.st", "/* $Com.Name$ */"), "Com", module);
            fileHelper.ProcessTemplate();

            Assert.Equal("/* Com */", File.ReadAllText(Path.Combine(directory, "Com.c")));

            var stream = new MemoryStream();
            var groupHelper = new TemplateHelper(WriteTemplate("Com.stg", Group), "Com", module, stream);
            groupHelper.AddAttribute("Version", 3);
            groupHelper.ProcessTemplateGroup("main");

            stream.WriteByte((byte)'!');
            Assert.Equal("Com 3!", Read(stream));

            string output = Path.Combine(directory, "out.txt");
            // This overload writes to the explicit output path instead of a name derived from the
            // template.
            new TemplateHelper(WriteTemplate("Any.st", "$Com.Name$"), output, "Com", module).ProcessTemplate();
            Assert.Equal("Com", File.ReadAllText(output));
        }

        #endregion
    }
}
