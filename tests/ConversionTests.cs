/*
 * These tests run Assembly2UML over this test assembly through an XMIFormater, save the XMI into
 * memory, parse it and use XPath to check what the Samples types became. Convert sets the four
 * generation switches before Serialize. One requires exactly one match, and Kinds flattens an
 * operation's parameters into a single comparable string. The tests cover packages, interfaces,
 * abstract classes, generalization, parameter kinds, attributes versus associations, nested type
 * visibility and the switches that leave features out.
 */
using System.IO;
using System.Xml;
using AssemblyMetadata2XMI;
using Xunit;

namespace AssemblyMetadata2XMI.Tests
{
	public class ConversionTests
	{
		// Converts this assembly, which holds the Samples types, as frmMain.ConverterThread joins
		// Assembly2UML and XMIFormater, and reads the saved XMI back.
		static XmlElement Convert(bool methods, bool arguments, bool properties, bool privateClasses)
		{
			XMIFormater oXmi = new XMIFormater();
			Assembly2UML oSrlz = new Assembly2UML(oXmi);
			oSrlz.GenrateClassMethods = methods;
			oSrlz.GenrateMethodsArguments = arguments;
			oSrlz.GenrateClassProperties = properties;
			oSrlz.GenratePrivateClasses = privateClasses;
			// Serialize must report success. Its second argument is passed as null here.
			Assert.True(oSrlz.Serialize(typeof(Samples.Book).Assembly, null));
			MemoryStream stream = new MemoryStream();
			oXmi.Save(stream);
			XmlDocument doc = new XmlDocument();
			// ToArray returns the whole buffer whatever the stream's Position is after Save, so no
			// rewind is needed before decoding as UTF-8.
			doc.LoadXml(System.Text.Encoding.UTF8.GetString(stream.ToArray()));
			return doc.DocumentElement;
		}

		static XmlNodeList All(XmlElement xmi, string xpath)
		{
			XmlNamespaceManager ns = new XmlNamespaceManager(xmi.OwnerDocument.NameTable);
			// The XPath queries only match if the saved XMI binds the UML prefix to this same
			// namespace URI, "UML".
			ns.AddNamespace("UML", "UML");
			return xmi.SelectNodes(xpath, ns);
		}

		static XmlElement One(XmlElement xmi, string xpath)
		{
			XmlNodeList nodes = All(xmi, xpath);
			// The message carries the count, so a failure shows whether the element was missing or
			// repeated.
			Assert.True(nodes.Count == 1, xpath + " found " + nodes.Count + " times");
			return (XmlElement) nodes[0];
		}

		// The association end that a property of Samples.Book became.
		static string Association(string property)
		{
			// This selects an association that has an unnamed end typed Samples.Book, then picks
			// the other end, which is named after the property. For example,
			// Association("Sequels") finds the end named Sequels.
			return "//UML:Association/UML:Association.connection[UML:AssociationEnd[@type='Samples.Book' and @name='']]/UML:AssociationEnd[@name='" + property + "']";
		}

		[Fact]
		public void SerializeWritesPackagesClassesAndFeatures()
		{
			XmlElement xmi = Convert(true, true, true, false);

			Assert.Equal("AssemblyMetadata2XMI", One(xmi, "XMI.header/XMI.documentation/XMI.exporter").InnerText);
			One(xmi, "//UML:Model/UML:Namespace.ownedElement/UML:Package[@name='Samples']/UML:Namespace.ownedElement/UML:Interface[@xmi.id='Samples.IPriced']");
			Assert.Equal("true", One(xmi, "//UML:Class[@xmi.id='Samples.Item']").GetAttribute("isAbstract"));
			Assert.Equal("false", One(xmi, "//UML:Class[@xmi.id='Samples.Book']").GetAttribute("isAbstract"));
			One(xmi, "//UML:Class[@xmi.id='Samples.Book']/UML:Namespace.ownedElement/UML:Generalization[@parent='Samples.Item' and @child='Samples.Book']");

			XmlElement operation = One(xmi, "//UML:Class[@xmi.id='Samples.Item']/UML:Classifier.feature/UML:Operation[@name='TryDiscount']");
			// The return parameter comes first, and the out parameter's type ends in &.
			// TryDiscount(int, out decimal) returning bool gives "return System.Boolean|in
			// System.Int32|out System.Decimal&".
			Assert.Equal("return System.Boolean|in System.Int32|out System.Decimal&", Kinds(operation));
			// T has no full name, so its parameters carry no type; a ref parameter is inout.
			operation = One(xmi, "//UML:Class[@xmi.id='Samples.Item']/UML:Classifier.feature/UML:Operation[@name='Pick']");
			Assert.Equal("return |in |inout System.Int32&", Kinds(operation));
			// The by-ref type needs its own DataType element, so that parameters can refer to it
			// by id.
			One(xmi, "//UML:DataType[@xmi.id='System.Decimal&']");

			Assert.Equal("System.String", One(xmi, "//UML:Class[@xmi.id='Samples.Book']/UML:Classifier.feature/UML:Attribute[@name='Title']").GetAttribute("type"));
			// Shelf derives from CollectionBase and its typed Add takes a Book, and the end is
			// expected to be typed Samples.Book rather than Samples.Shelf.
			Assert.Equal("Samples.Book", One(xmi, Association("Shelf")).GetAttribute("type"));
		}

		static string Kinds(XmlElement operation)
		{
			string kinds = "";
			// Each parameter becomes "kind type", and these are joined with "|" in document order,
			// with no leading separator.
			foreach (XmlElement parameter in All(operation, "UML:BehavioralFeature.parameter/UML:Parameter"))
				kinds += (kinds == "" ? "" : "|") + parameter.GetAttribute("kind") + " " + parameter.GetAttribute("type");
			return kinds;
		}

		[Fact]
		public void CollectionPropertiesBecomeAssociationsToTheirElementType()
		{
			XmlElement xmi = Convert(true, true, true, false);

			// List<Book> is an IList: ordered, 0..unbounded.
			XmlElement sequels = One(xmi, Association("Sequels"));
			Assert.Equal("Samples.Book", sequels.GetAttribute("type"));
			Assert.Equal("true", sequels.GetAttribute("isOrdered"));
			Assert.Equal("-1", One(sequels, "UML:AssociationEnd.multiplicity/UML:Multiplicity/UML:Multiplicity.range/UML:MultiplicityRange").GetAttribute("upper"));
			// A Dictionary is indexable but no IList: no range.
			XmlElement translations = One(xmi, Association("Translations"));
			Assert.Equal("Samples.Book", translations.GetAttribute("type"));
			// Besides having no range, this end has no multiplicity element at all.
			Assert.Equal(0, All(translations, "UML:AssociationEnd.multiplicity").Count);
			// NameValueCollection has two indexers, both of string.
			Assert.Equal("System.String", One(xmi, Association("Tags")).GetAttribute("type"));
			// A property that turns into an association must not also appear as an attribute.
			Assert.Equal(0, All(xmi, "//UML:Attribute[@name='Sequels' or @name='Translations' or @name='Tags']").Count);
		}

		[Fact]
		public void NestedTypesAreJudgedByWhetherTheyArePublic()
		{
			XmlElement xmi = Convert(true, true, true, false);
			Assert.Equal("public", One(xmi, "//UML:Class[@xmi.id='Samples.Book+Edition']").GetAttribute("visibility"));
			Assert.Equal(0, All(xmi, "//UML:Class[@xmi.id='Samples.Book+Draft']").Count);
			Assert.Equal(0, All(xmi, "//UML:Class[contains(@xmi.id, '+<')]").Count);

			// When private classes are turned on, Draft is emitted and marked private.
			xmi = Convert(true, true, true, true);
			Assert.Equal("private", One(xmi, "//UML:Class[@xmi.id='Samples.Book+Draft']").GetAttribute("visibility"));
		}

		[Fact]
		public void OptionsLeaveOutMethodsArgumentsAndProperties()
		{
			XmlElement xmi = Convert(false, false, true, false);
			// With methods off, no operation is written, whatever the arguments switch says.
			Assert.Equal(0, All(xmi, "//UML:Operation").Count);

			xmi = Convert(true, false, true, false);
			// With arguments off, only the return parameter is left. The operation id joins the
			// class full name and the method name with no separator.
			Assert.Equal("return System.Boolean", Kinds(One(xmi, "//UML:Operation[@xmi.id='Samples.ItemTryDiscount']")));

			xmi = Convert(true, true, false, false);
			// Turning properties off drops both the plain attributes and the associations built
			// from properties.
			Assert.Equal(0, All(xmi, "//UML:Attribute").Count);
			Assert.Equal(0, All(xmi, "//UML:Association").Count);
		}
	}
}
