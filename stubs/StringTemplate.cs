// Stand-in for StringTemplate 3 (Antlr3.ST), which no registry serves: the members BSWPluginBase
// calls, handing on to StringTemplate 4 (Domemtech.StringTemplate4) with '$' as both delimiters.
using System;
using System.IO;
using Antlr4.StringTemplate;

namespace Antlr3.ST
{
    /// <summary>A template with $name$ attributes.</summary>
    public class StringTemplate
    {
        private readonly Template template;

        /// <summary>Creates a template from its text.</summary>
        public StringTemplate(string template)
            : this(new Template(template, '$', '$'))
        {
        }

        internal StringTemplate(Template template)
        {
            this.template = template;
        }

        /// <summary>Sets an attribute; a second value under the same name makes a list.</summary>
        public void SetAttribute(string name, object value)
        {
            template.Add(name, value);
        }

        /// <summary>The rendered text.</summary>
        public override string ToString()
        {
            return template.Render();
        }
    }

    /// <summary>A group of templates read from a group file.</summary>
    public class StringTemplateGroup
    {
        private readonly TemplateGroup group;

        /// <summary>Reads the group file; <paramref name="lexer"/> is the $...$ template lexer.</summary>
        public StringTemplateGroup(TextReader reader, Type lexer)
        {
            group = new TemplateGroupString("group", reader.ReadToEnd(), '$', '$');
        }

        /// <summary>A new instance of the named template, or null.</summary>
        public StringTemplate GetInstanceOf(string name)
        {
            Template template = group.GetInstanceOf(name);
            return template == null ? null : new StringTemplate(template);
        }
    }
}

namespace Antlr3.ST.Language
{
    /// <summary>The lexer of templates with $...$ attributes.</summary>
    public class TemplateLexer
    {
    }
}
