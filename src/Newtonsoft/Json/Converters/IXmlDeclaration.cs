/*
 * Declares an XML declaration node as an IXmlNode with a read-only Version and settable Encoding
 * and Standalone strings.
 */
using System;
using System.Text;

namespace Newtonsoft.Json.Converters
{
    internal interface IXmlDeclaration : IXmlNode
    {
        string Version { get; }
        string Encoding { get; set; }
        string Standalone { get; set; }
    }
}
