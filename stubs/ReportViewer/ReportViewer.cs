// Stand-in for the Microsoft report viewer (Microsoft.Reporting.WinForms), which no package
// registry reachable here serves. It is no renderer: it reads the parameters that the report
// definition declares and shows each one with its current value as text inside the control.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Microsoft.Reporting.WinForms
{
    public class ReportViewer : UserControl
    {
        private readonly TextBox texto = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill, TabStop = false };

        public ReportViewer()
        {
            Controls.Add(texto);
        }

        public LocalReport LocalReport { get; } = new LocalReport();

        /// <summary>
        /// Writes one line per declared parameter, in the order of the definition.
        /// </summary>
        public void RefreshReport()
        {
            texto.Text = string.Join(Environment.NewLine, LocalReport.Valores.Select(p => p.Key + ": " + p.Value));
        }
    }

    public class LocalReport
    {
        private string reportEmbeddedResource;

        internal List<KeyValuePair<string, string>> Valores { get; } = new List<KeyValuePair<string, string>>();

        /// <summary>
        /// Name of the .rdlc embedded in one of the loaded assemblies. Setting it reads the
        /// parameters declared there, each with an empty value.
        /// </summary>
        public string ReportEmbeddedResource
        {
            get { return reportEmbeddedResource; }
            set
            {
                var ensamblado = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => !a.IsDynamic && a.GetManifestResourceNames().Contains(value));
                if (ensamblado == null)
                {
                    throw new FileNotFoundException("The report definition is not an embedded resource of any loaded assembly.", value);
                }
                using (Stream definicion = ensamblado.GetManifestResourceStream(value))
                {
                    Valores.Clear();
                    foreach (var parametro in XDocument.Load(definicion).Descendants().Where(e => e.Name.LocalName == "ReportParameter"))
                    {
                        Valores.Add(new KeyValuePair<string, string>((string)parametro.Attribute("Name"), ""));
                    }
                }
                reportEmbeddedResource = value;
            }
        }

        public void SetParameters(IEnumerable<ReportParameter> parameters)
        {
            if (reportEmbeddedResource == null)
            {
                throw new InvalidOperationException("The report definition has not been specified.");
            }
            foreach (var parametro in parameters)
            {
                int i = Valores.FindIndex(p => p.Key == parametro.Name);
                if (i < 0)
                {
                    throw new ArgumentException("The report parameter '" + parametro.Name + "' is not declared in the report definition.");
                }
                Valores[i] = new KeyValuePair<string, string>(parametro.Name, string.Join(", ", parametro.Values.Cast<string>()));
            }
        }
    }

    public class ReportParameter
    {
        public string Name { get; set; }

        public StringCollection Values { get; } = new StringCollection();
    }
}
