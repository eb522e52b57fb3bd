/*
 * Provides XML helpers: child lookup by slash-separated element names, building elements and
 * documents, and loading XML from text or bytes. Bytes2Xml carries the repair path. It tries a
 * direct load first; if that fails, BootstrapEncoding picks a text encoding by testing candidates
 * through TryEncoding, which runs FixXml. The decoded text is then cleaned by FixXml, and each
 * XmlException that points at a bare ampersand is patched by FixXmlException before the load is
 * retried, up to 1000 times.
 */
using System;
using System.Text;
using System.Xml;
using System.Collections;
using System.IO;

namespace GalriNo.Helpers
{
	public class XmlHelper
	{
		public static XmlNode SelectSingleNode(XmlNode node, string path)
		{
			if( (node == null) || (path == null) )
			{
				return null;
			}
			XmlNode[] nodes = SelectNodes(node,path);
			if(nodes == null)
			{
				return null;
			}
			if(nodes.Length == 0)
			{
				return null;
			}
			return nodes[0];
		}
		public static XmlNode[] SelectNodes(XmlNode node, string path)
		{
			// A null or empty path gives null, while a path that matches nothing gives an empty
			// array; an empty segment, as in "a//b", matches no node.
			if( (path == null) || (path == "") )
			{
				return null;
			}
			ArrayList list = new ArrayList();
			if(path.StartsWith("/"))
			{
				path = path.Substring(1);
			}
			ArrayList matches;
			// Each segment selects, among the children of every node found so far, those whose
			// Name equals it exactly, prefix included; for "/rss/channel/item" the list goes from
			// the start node to its rss children, then their channel children, then their item
			// children.
			string[] pathArr = path.Split('/');
			list.Add(node);
			for(int i=0;i<pathArr.Length;i++)
			{
				matches = new ArrayList();
				foreach(XmlNode parentNode in list)
				{
					for(XmlNode childNode=parentNode.FirstChild;childNode != null;childNode = childNode.NextSibling)
					{
						if(childNode.Name == (pathArr[i]))
						{
							matches.Add(childNode);
						}
					}
				}
				list = matches;
			}

			XmlNode[] res = new XmlNode[list.Count];
			for(int i=0;i<list.Count;i++)
			{
				res[i] = (XmlNode)list[i];
			}

			return res;
		}
		
		public static String FixXml(string original)
		{
			int index = original.IndexOf("<");
			// A single stray character before the first tag, as in "x<?xml ...?>", is dropped.
			if(index == 1)
			{
				original = original.Substring(1);
			}
			// &nbsp; is an HTML entity that XML does not define, so it becomes a plain space.
			original = original.Replace("&nbsp;", " ");
			original = StringHelper.TranslateHtmlToLatinLetters(original);

			// Anything after the last '>' is cut off.
			index = original.LastIndexOf(">");
			if(index >= 0)
			{
				original = original.Substring(0,index + 1);
			}

			// Finds the first tag that is not a declaration or processing instruction; the text
			// before it loses its line breaks and anything ahead of its first '<', so the prolog
			// is joined onto one line.
			index = original.IndexOf("<");
			while(index >= 0)
			{
				if(index == (original.Length - 1))
				{
					break;
				}
				if(original.Substring(index + 1,1) == "?")
				{
					index = original.IndexOf("<",index + 1);
					continue;
				}
				
				string header = original.Substring(0,index);
				string body = original.Substring(index);
				header = header.Replace("\n","");
				header = header.Replace("\r","");
				index = header.IndexOf("<");
				if(index > 0)
				{
					header = header.Substring(index);
				}
				return header + body;
			}
			return original;
		}
		public static bool IsValidXml(string xml)
		{
			if(!xml.StartsWith("<"))
			{
				return false;
			}
			return true;
		}

		public static string GetChildString(XmlNode node, string tag)
		{
			XmlNode childNode = XmlHelper.SelectSingleNode(node, tag);
			if(childNode == null)
			{
				return null;
			}
			return childNode.InnerText;
		}
		public static XmlNode CreateXmlElement(XmlDocument doc, string tag, object val)
		{
			XmlNode node = doc.CreateElement(tag);
			if(val == null)
			{
				return node;
			}
			if(val is bool)
			{
				// bool.ToString gives "True" or "False", lower-cased here to the XML Schema
				// spelling.
				node.InnerText = val.ToString().ToLower();
			}
			else
			{
				node.InnerText = val.ToString();
			}
			return node;
		}
		public static XmlDocument CreateXmlDocument()
		{
			XmlDocument doc = new XmlDocument();
			XmlNode node = doc.CreateXmlDeclaration("1.0","utf-8",null);
			doc.AppendChild(node);
			return doc;
		}
		public static XmlElement CreateRootElement(XmlDocument doc, string tag)
		{
			XmlElement rootElement = doc.CreateElement(tag);
			// Declares the xsd and xsi prefixes on the root; the element is not added to the
			// document, which the caller must do.
			XmlAttribute xsdAttribute = doc.CreateAttribute("xmlns","xsd","http://www.w3.org/2000/xmlns/");
			xsdAttribute.InnerText = "http://www.w3.org/2001/XMLSchema";
			rootElement.Attributes.Append(xsdAttribute);
			XmlAttribute xsiAttribute = doc.CreateAttribute("xmlns","xsi","http://www.w3.org/2000/xmlns/");
			xsiAttribute.InnerText = "http://www.w3.org/2001/XMLSchema-instance";
			rootElement.Attributes.Append(xsiAttribute);
			return rootElement;
		}
		public static XmlAttribute GetNamedAttribute(XmlNode node, string attribute)
		{
			if(node == null)
			{
				return null;
			}
			// Attribute names are matched case-insensitively and the first match wins.
			string attrUpper = attribute.ToUpper();
			foreach(XmlAttribute atr in node.Attributes)
			{
				if(atr.Name.ToUpper() == attrUpper)
				{
					return atr;
				}
			}
			return null;
		}

		public static XmlDocument LoadXml(string data)
		{
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.IgnoreComments = true;
			settings.IgnoreProcessingInstructions = true;
			settings.IgnoreWhitespace = true;
			StringReader stringReader = new StringReader(data);
			XmlTextReader xmlReader = new XmlTextReader(stringReader);
			// With no resolver, external DTDs and entities referenced by the document are not
			// fetched.
			xmlReader.XmlResolver = null;
			XmlDocument result = new XmlDocument();
			result.Load(xmlReader);
			return result;
		}
		public static XmlDocument LoadXml(byte[] data)
		{
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.IgnoreComments = true;
			settings.IgnoreProcessingInstructions = true;
			settings.IgnoreWhitespace = true;
			MemoryStream stream = new MemoryStream(data);
			XmlTextReader xmlReader = new XmlTextReader(stream);
			xmlReader.XmlResolver = null;
			XmlDocument result = new XmlDocument();
			result.Load(xmlReader);
			return result;
		}

		public static XmlDocument Bytes2Xml(byte[] data)
		{
			MemoryStream stream = new MemoryStream();
			try
			{
				stream.Write(data,0,data.Length);
				stream.Seek(0,SeekOrigin.Begin);

				// The first attempt loads the raw bytes as they are; any failure falls through to
				// the repair steps below.
				return XmlHelper.LoadXml(data);
			}
			catch
			{
				// continue for fixing	
			}
			finally
			{
				stream.Close();
			}

			Encoding encoding = BootstrapEncoding(data);
			String dataString = encoding.GetString(data);

			dataString = XmlHelper.FixXml(dataString);

			XmlException lastException = null;
			// Each pass repairs at most one error; the first exception is kept so the final
			// message reports the original problem.
			for(int i = 0; i < 1000;i++)
			{
				try
				{
					return XmlHelper.LoadXml(dataString);
				}
				catch(XmlException ex)
				{
					if(lastException == null)
					{
						lastException = ex;
					}
					// If the error is not a bare ampersand, FixXmlException rethrows the first
					// exception, which leaves this loop at once.
					dataString = FixXmlException(dataString,ex,lastException);
				}
			}
			throw new XmlException("Failed to fix XML, last exception message: "+lastException.Message);
		}
		
		private static string FixXmlException(string dataString, XmlException ex, XmlException firstException)
		{
			String line;
			StringReader reader = new StringReader(dataString);
			StringWriter writer = new StringWriter();

			for(int j = 0; j < (ex.LineNumber - 1);j++)
			{
				line = reader.ReadLine();
				writer.WriteLine(line);
			}

			line = reader.ReadLine();
			// LinePosition is used as 1-based: for the line "Tom & Jerry" and position 6,
			// characters 4 and 5 are '&' and a space, so the line becomes "Tom &amp; Jerry".
			if( 
				(ex.LinePosition < line.Length) &&
				(line[ex.LinePosition - 2] == '&') && 
				(line[ex.LinePosition - 1] == ' ') 
			  )
			{
				line = line.Substring(0,ex.LinePosition - 2) + "&amp;" + line.Substring(ex.LinePosition - 1);
				writer.WriteLine(line);
			}
			else
			{
				throw firstException;
			}
			line = reader.ReadLine();
			
			while(line != null)
			{
				writer.WriteLine(line);
				line = reader.ReadLine();
			}
			reader.Close();
			writer.Flush();
			String result = writer.ToString();
			writer.Close();

			return result;
		}

		/// <summary>
		/// Order matters: a declared encoding wins, then UTF-8, ASCII and UTF-16 are tried in turn.
		/// The first that yields loadable XML is used. UTF-8 goes before ASCII, whose decoding
		/// never fails but turns every non-ASCII character into '?'.
		/// </summary>
		private static Encoding BootstrapEncoding(byte[] data)
		{
			// The bytes are read as ASCII only to find an XML declaration; the quoted value after
			// "encoding" names the encoding, e.g. encoding="iso-8859-1" gives iso-8859-1.
			String dataString = Encoding.ASCII.GetString(data);
			if(dataString.StartsWith("<?"))
			{
				int index = dataString.IndexOf("?>");
				string xmlPI = dataString.Substring(0,index + 2);
				index = xmlPI.IndexOf("encoding");
				if(index >= 0)
				{
					int findex = xmlPI.IndexOfAny("\"'".ToCharArray(),index);
					index = xmlPI.IndexOfAny("\"'".ToCharArray(),findex + 1);
					string encodingName = xmlPI.Substring(findex + 1,index - findex - 1);
					// An unknown encoding name makes GetEncoding throw, and that exception leaves
					// Bytes2Xml.
					return Encoding.GetEncoding(encodingName);
				}
			}

			if(TryEncoding(Encoding.UTF8,data))
			{
				return Encoding.UTF8;
			}
			if(TryEncoding(Encoding.ASCII,data))
			{
				return Encoding.ASCII;
			}
			if(TryEncoding(Encoding.Unicode,data))
			{
				return Encoding.Unicode;
			}
			throw new Exception("Failed to parse XML");
		}
		private static bool TryEncoding(Encoding encoding, byte[] data)
		{
			try
			{
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				String dataString = encoding.GetString(data);
				// A candidate passes only if its decoded text, after FixXml, starts with '<' and
				// loads; any exception counts as failure.
				String xml = FixXml(dataString);
				if(XmlHelper.IsValidXml(xml))
				{
					doc.LoadXml(xml);
					return true;
				}
			}
			catch
			{
				// continue
			}
			return false;
		}
	}
}
