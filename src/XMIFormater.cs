/*
 * Builds an XMI 1.1 document describing a UML 1.3 model in an in-memory XmlDocument, driven by the
 * IUMLFormater calls. Initialize creates the header and an empty model root with xmi.id ModelRoot;
 * each Add method then finds its owner through GetElementById, which checks the objectsCache table
 * before searching the document by XPath. It appends its element under a Namespace.ownedElement or
 * Classifier.feature block that GetSubElement creates on first use. Initialize must come first,
 * since the document, cache and namespace manager are null before it; owners must be added before
 * their members, an operation before its parameters, and Save last.
 */
using System;
using System.IO;
using System.Xml;

namespace AssemblyMetadata2XMI {
	class XMIFormater : IUMLFormater {

		#region IUMLFormater Members
		/// <summary>
		/// The document every Add call writes into; it is replaced on each Initialize call, so
		/// calling Initialize again discards the model built so far.
		/// </summary>
		private XmlDocument xmlDoc;
        /// <summary>
        /// Binds the prefix UML to the namespace URI "UML", the same URI every CreateElement call
        /// here passes, so XPath queries written as UML:Name match those elements.
        /// </summary>
        private XmlNamespaceManager namespaceManager;
        /// <summary>
        /// Maps an xmi.id string to its element. The Add methods store packages, data types,
        /// classes, interfaces and operations directly; GetElementById also stores any other
        /// element it finds by XPath. A repeated id overwrites the earlier entry, so lookups return
        /// the element added last.
        /// </summary>
        private System.Collections.Hashtable objectsCache;
        
        /// <summary>
        /// Returns the live document itself, so changes made through it are written out by Save.
        /// </summary>
        public XmlDocument Xml {
            get {
                return xmlDoc;
            }
        }

        /// <summary>
        /// Resets the cache and document, then builds the skeleton: an XMI root holding XMI.header
        /// with model, metamodel and documentation entries, and XMI.content holding the UML:Model
        /// root with an empty Namespace.ownedElement. The model name goes into both XMI.model and
        /// the Model element.
        /// </summary>
        public void Initialize(string modelName) {
            objectsCache = new System.Collections.Hashtable(1000);
            xmlDoc = new XmlDocument();
            xmlDoc.AppendChild(xmlDoc.CreateComment("<?xml version = '1.0' encoding = 'ISO-8859-1'?>")); 
            // start XMI tag
            XmlElement xmiElement = (XmlElement)xmlDoc.AppendChild(xmlDoc.CreateElement("XMI"));
            xmiElement.SetAttribute("xmi.version", "1.1");
            xmiElement.SetAttribute("xmlns:UML", "org.omg/UML1.3");
            // The day and month names come from the current culture, so this text differs between
            // machines.
            xmiElement.SetAttribute("timestamp", DateTime.Now.ToString("dddd, MMMM dd yyyy"));
            // add XMI header tag
            XmlNode headerElement = xmiElement.AppendChild(xmlDoc.CreateElement("XMI.header"));
            XmlElement xmiModelElement = (XmlElement) headerElement.AppendChild(xmlDoc.CreateElement("XMI.model"));
            xmiModelElement.SetAttribute("xmi.name", modelName);
            // add UML metamodel tag
            XmlElement xmiMetamodelElement = (XmlElement) headerElement.AppendChild(xmlDoc.CreateElement("XMI.metamodel"));
            xmiMetamodelElement.SetAttribute("xmi.name", "UML");
            xmiMetamodelElement.SetAttribute("xmi.version", "1.3");
            xmiMetamodelElement.SetAttribute("href", "UML.xml");
            // add documentation tags
            object[] customAttributes = System.Reflection.Assembly.GetCallingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyProductAttribute), false);			
            System.Reflection.AssemblyProductAttribute attribute = (System.Reflection.AssemblyProductAttribute) customAttributes[0];

            XmlElement documentationElement = (XmlElement) headerElement.AppendChild(xmlDoc.CreateElement("XMI.documentation"));
            XmlElement exporterElement = (XmlElement)documentationElement.AppendChild(xmlDoc.CreateElement("XMI.exporter"));
            exporterElement.InnerText = attribute.Product;
            XmlElement exporterVersionElement = (XmlElement)documentationElement.AppendChild(xmlDoc.CreateElement("XMI.exporterVersion"));
            // Joins Major, Minor and Revision with dots; the Build number is not included.
            exporterVersionElement.InnerText = System.Reflection.Assembly.GetCallingAssembly().GetName().Version.Major+"."+
                System.Reflection.Assembly.GetCallingAssembly().GetName().Version.Minor+"."+
                System.Reflection.Assembly.GetCallingAssembly().GetName().Version.Revision;
            // add model tag with root model element
            XmlElement modelElement = (XmlElement) (xmiElement.AppendChild(xmlDoc.CreateElement("XMI.content"))).AppendChild(xmlDoc.CreateElement("UML", "Model", "UML"));
            modelElement.SetAttribute("name", modelName);
            modelElement.SetAttribute("visibility", "public");
            modelElement.SetAttribute("isRoot", "true");			
            // GetElementById looks for this fixed id whenever it is given a null or empty owner
            // id.
            modelElement.SetAttribute("xmi.id", "ModelRoot");
            modelElement.AppendChild(xmlDoc.CreateElement("UML", "Namespace.ownedElement", "UML"));
            // create a namespace manager to handle xml namespaces such as UML
            namespaceManager = new XmlNamespaceManager(xmlDoc.NameTable);
            namespaceManager.AddNamespace("UML", "UML");
		}

        /// <summary>
        /// Nests the package in its parent's Namespace.ownedElement; a null or empty parentId
        /// places it under the model root. An id that matches no element makes GetElementById
        /// return null, and GetOwnedElements then throws NullReferenceException. Caching the new
        /// element at once lets packages and classes added later find it without an XPath search.
        /// </summary>
        public void AddPackage(string name, string id, string parentId, Visibility visibility) {
            // get parent tag and add package element
            XmlElement parent = GetElementById(parentId);            
            parent = GetOwnedElements(parent);
			XmlElement packageElement = (XmlElement) parent.AppendChild(xmlDoc.CreateElement("UML", "Package", "UML"));
			packageElement.SetAttribute("xmi.id", id);
            objectsCache[id] = packageElement;
            // add other standard attributes
            packageElement.SetAttribute("xmi.uid", id);
            packageElement.SetAttribute("name", name);
            packageElement.SetAttribute("visibility", GetVisibilityAsXmiString(visibility));
        }

        /// <summary>
        /// Data types always sit directly under the model root, and the type name doubles as
        /// xmi.id, xmi.uid and name, so other calls refer to the type by that name. Adding the same
        /// name twice appends two elements, and the cache then points to the second.
        /// </summary>
        public void AddDataType(string name, Visibility visibility) {
            // A generic type parameter, such as the T of a generic method, has no full name, and
            // so no data type: the cache cannot take a null key.
            if (name == null) return;
            // get parent tag and add datatype element
            XmlNode parent = GetElementById(null);
            parent = GetOwnedElements(parent);
            XmlElement datatypeElement = (XmlElement) parent.AppendChild(xmlDoc.CreateElement("UML", "DataType", "UML"));
            datatypeElement.SetAttribute("xmi.id", name);
            objectsCache[name] = datatypeElement;
            // add other standard attributes
            datatypeElement.SetAttribute("xmi.uid", name);
            datatypeElement.SetAttribute("name", name);
            datatypeElement.SetAttribute("visibility", GetVisibilityAsXmiString(visibility));            
        }

		/// <summary>
		/// Works like AddClass, except that isAbstract is always written as true and there is no
		/// isAbstract argument.
		/// </summary>
		public void AddInterface(string ownerPackageId, string name, string id, Visibility visibility) {
			// get the owner package
            XmlNode parent = GetElementById(ownerPackageId);
            parent = GetOwnedElements(parent);
			// create the interface
			XmlElement interfaceElement = (XmlElement) parent.AppendChild(xmlDoc.CreateElement("UML", "Interface", "UML"));			
			interfaceElement.SetAttribute("xmi.id", id);
            objectsCache[id] = interfaceElement;
			// add other standard attributes
			interfaceElement.SetAttribute("xmi.uid", id);
			interfaceElement.SetAttribute("name", name);
			interfaceElement.SetAttribute("visibility", GetVisibilityAsXmiString(visibility));
		    // UML requires these attributes and we can never create non-abstract class
		    WriteBooleanAttribute(interfaceElement, "isAbstract", true);
            // add element name
            XmlElement nameElement = (XmlElement) interfaceElement.AppendChild(xmlDoc.CreateElement("UML", "ModelElement.name", "UML"));
            nameElement.InnerText = name;
		}

		/// <summary>
		/// The owner is resolved as in AddPackage, so an unknown ownerPackageId ends in
		/// NullReferenceException. The name is written both as the name attribute and as the text
		/// of a UML:ModelElement.name child.
		/// </summary>
		public void AddClass(string ownerPackageId, string name, string id, Visibility visibility, bool isAbstract) {
			// get the owner package
            XmlNode parent = GetElementById(ownerPackageId);
            parent = GetOwnedElements(parent);
			// create the class
			XmlElement classElement = (XmlElement) parent.AppendChild(xmlDoc.CreateElement("UML", "Class", "UML"));			
			classElement.SetAttribute("xmi.id", id);
            objectsCache[id] = classElement;
			// add other standard attributes
			classElement.SetAttribute("xmi.uid", id);
			classElement.SetAttribute("name", name);
			classElement.SetAttribute("visibility", GetVisibilityAsXmiString(visibility));
		    // UML requires these attributes
		    WriteBooleanAttribute(classElement, "isAbstract", isAbstract);
            // add element name
            XmlElement nameElement = (XmlElement) classElement.AppendChild(xmlDoc.CreateElement("UML", "ModelElement.name", "UML"));
            nameElement.InnerText = name;
		}

        /// <summary>
        /// Writes the document as it stands, so every Add call must come before it; later calls
        /// change only the in-memory document.
        /// </summary>
        public void Save(Stream outputStream) {
            xmlDoc.Save(outputStream);
        }

        /// <summary>
        /// The generalization is placed inside the child's Namespace.ownedElement, so the child
        /// must already exist; baseClassId is written as text only and is not looked up.
        /// </summary>
        public void AddGeneralization(string baseClassId, string childClassId, Visibility visibility) {
			XmlElement childClass = GetElementById(childClassId);
			XmlElement parent = GetOwnedElements(childClass);
			XmlElement element = (XmlElement) parent.AppendChild(xmlDoc.CreateElement("UML", "Generalization", "UML"));
			// For baseClassId A and childClassId B the id is GA.B.
			string id = "G"+baseClassId+"."+childClassId;
			element.SetAttribute("xmi.id", id );
			element.SetAttribute( "visibility", GetVisibilityAsXmiString(visibility) );
            element.SetAttribute("isSpecification", "false");
			element.SetAttribute("child", childClassId );
			element.SetAttribute("parent", baseClassId );
		}

        /// <summary>
        /// The class or interface must already exist, or GetSubElement throws on a null element.
        /// For classId C1 and operation Run the id is C1Run; overloads of Run produce the same id,
        /// and the cache then points to the operation added last, so parameters must be added right
        /// after their own operation.
        /// </summary>
        public void AddOperation(string classId, string operationName, Visibility visibility, string returnTypeId) {
            // the operation will have the class Id + operation name as its ID in case of overloaded methods
			XmlElement classElement = GetElementById(classId);
			XmlElement featureBlock = GetSubElement(classElement, "Classifier.feature");						
			XmlElement operationElement = (XmlElement) featureBlock.AppendChild(xmlDoc.CreateElement("UML", "Operation", "UML"));
			operationElement.SetAttribute("xmi.id", classId+operationName);
			objectsCache[classId+operationName] = operationElement;
			// add other standard attributes
			operationElement.SetAttribute("visibility", GetVisibilityAsXmiString(visibility));
			operationElement.SetAttribute("name", operationName);
            // REQUIRED
            operationElement.SetAttribute("isSpecification", "false");
            operationElement.SetAttribute("ownerScope", "instance");
            operationElement.SetAttribute("concurrency", "sequential");
            // add return type by default
            AddOperationParameter(classId, operationName, operationName+".Return", "return", returnTypeId);
		}

        /// <summary>
        /// Finds the operation through the same classId plus operationName key that AddOperation
        /// used, creates its BehavioralFeature.parameter block on first use and appends the
        /// parameter. Kind and TypeId are written as given and parameters are not cached; an
        /// unknown operation key makes GetSubElement throw NullReferenceException.
        /// </summary>
        public void AddOperationParameter(string classId, string operationName, string parameterName, String kind, String TypeId) {
			XmlElement operationElement = GetElementById(classId+operationName);
            XmlElement parametersBlock = GetSubElement(operationElement, "BehavioralFeature.parameter");

			XmlElement parameterElement = (XmlElement) parametersBlock.AppendChild(xmlDoc.CreateElement("UML", "Parameter", "UML"));
            parameterElement.SetAttribute("xmi.id", classId + operationName + parameterName);
			// don't know how to detrmine visibility currently, hence use public as default
            parameterElement.SetAttribute("visibility", GetVisibilityAsXmiString(Visibility.Public));
            parameterElement.SetAttribute("name", parameterName);
            parameterElement.SetAttribute("isSpecification", "false");
            parameterElement.SetAttribute("kind", kind);
            parameterElement.SetAttribute("type", TypeId);
        }

        /// <summary>
        /// Writes lowercase true or false rather than the True or False that bool.ToString gives.
        /// </summary>
        protected void WriteBooleanAttribute(XmlElement element, string attributeName, bool value) {
            if (value)
                element.SetAttribute(attributeName, "true");
            else
                element.SetAttribute(attributeName, "false");
        }

        // XMI visiblity string constants                
        protected String GetVisibilityAsXmiString( Visibility visibility) {            
            switch (visibility) {
                case Visibility.Private:
                    return "private";

                case Visibility.Public:
                    return "public";

                case Visibility.Protected:
                    return "protected";
            }
            // A value outside the three named members, such as an integer cast to Visibility,
            // falls through to an empty string.
            return "";
        }

		/// <summary>
		/// This is a helper method to return the Namespace.ownedElement of an XML Node parameter.
		/// </summary>
		/// <param name="node">The XML element from which the owned elements is retrieved</param>
		/// <returns>The Namespace.ownedElement of the given element</returns>
        protected XmlElement GetOwnedElements(XmlNode node) {
            return GetSubElement(node, "Namespace.ownedElement");
		}

        /// <summary>
        /// Finds or creates the named UML child. The relative XPath looks only at direct children
        /// of node and returns the first match, so blocks of the same name deeper down are not
        /// reused; a null node throws NullReferenceException.
        /// </summary>
        protected XmlElement GetSubElement(XmlNode node, string subElementName) {
            if (node.SelectSingleNode("UML:"+subElementName, namespaceManager) == null)
                return (XmlElement)node.AppendChild(xmlDoc.CreateElement("UML", subElementName, "UML"));
            else
                return (XmlElement) node.SelectSingleNode("UML:"+subElementName, namespaceManager);
        }

		/// <summary>
		/// Returns the XML Node element with the given XMI ID
		/// </summary>
		/// <param name="ownerId">The XMI ID id used to search for an element</param>
		/// <returns>The XML element with the given XMI ID</returns>
        protected XmlElement GetElementById(string ownerId) {
			// if owner ID is null then assume that owner is the model root object

            if (ownerId == null || ownerId == string.Empty) return (XmlElement) xmlDoc.SelectSingleNode("XMI/XMI.content/UML:Model[@xmi.id='ModelRoot']", namespaceManager);
			// A cache hit skips the XPath search over the whole document.
			if (objectsCache.Contains(ownerId)) return (XmlElement) objectsCache[ownerId];
			// search for the element anywhere in the document, we assume UML to be the root
			XmlElement element = (XmlElement) xmlDoc.SelectSingleNode("//UML:*[@xmi.id='"+ownerId+"']", namespaceManager);
			if (element != null)
				objectsCache[ownerId] = element;
			return element;
		}

        /// <summary>
        /// The owner and its Classifier.feature block are found as in AddOperation. For classId C1
        /// and attribute Size the id is C1Size; the element is not cached, and attributeTypeId is
        /// written as given, such as a data-type name.
        /// </summary>
        public void AddAttribute(string classId, string attributeName, string attributeTypeId, Visibility visibility) {
            // get the owner class
			XmlElement classElement = GetElementById(classId);
			XmlElement featureBlock = GetSubElement(classElement, "Classifier.feature");
			XmlElement attribute = (XmlElement) featureBlock.AppendChild(xmlDoc.CreateElement("UML", "Attribute", "UML"));
            attribute.SetAttribute("xmi.id", classId+attributeName);
            attribute.SetAttribute("visibility", GetVisibilityAsXmiString(visibility));
            attribute.SetAttribute("name", attributeName);
            attribute.SetAttribute("isSpecification", "false");
            attribute.SetAttribute("ownerScope", "instance");
            attribute.SetAttribute("concurrency", "sequential");
            attribute.SetAttribute("type", attributeTypeId);
        }        

        /// <summary>
        /// Associations always sit directly under the model root and their own visibility is fixed
        /// to public; visibility_A and visibility_B apply only to the two ends. For class ids A and
        /// B the association id is AB, its name {A-B} and its end ids ABRole_A and ABRole_B.
        /// Neither class id is looked up, and a second call with the same pair writes a second
        /// element with the same id.
        /// </summary>
        public void AddAssociation(string classId_A, string classId_B, string name_A, string name_B, 
                                   bool is_A_Navigatable, bool is_B_Navigatable, bool is_A_Changeable, bool is_B_Changeable, 
                                   bool is_A_Ordered, bool is_B_Ordered, bool is_A_Multiple, bool is_B_Multiple,
                                   Visibility visibility_A, Visibility visibility_B) {
            XmlNode parent = GetElementById(null);
            parent = GetOwnedElements(parent);
            XmlElement association = (XmlElement) parent.AppendChild(xmlDoc.CreateElement("UML", "Association", "UML"));
            association.SetAttribute("xmi.id", classId_A+classId_B);
			association.SetAttribute("xmi.uid", classId_A+classId_B);
			association.SetAttribute("name", "{"+classId_A+"-"+classId_B+"}");
			association.SetAttribute("isSpecification", "false");
            association.SetAttribute("visibility", "public");
            // now add role A & B	
            XmlElement connection = (XmlElement) association.AppendChild(xmlDoc.CreateElement("UML", "Association.connection", "UML"));
            XmlElement endElement = (XmlElement) connection.AppendChild(xmlDoc.CreateElement("UML", "AssociationEnd", "UML"));
            endElement.SetAttribute("xmi.id", classId_A+classId_B+"Role_A");
            endElement.SetAttribute("xmi.uid", classId_A+classId_B+"Role_A");                
            endElement.SetAttribute("visibility", GetVisibilityAsXmiString(visibility_A));
            endElement.SetAttribute("aggregation", "none");
            endElement.SetAttribute("type", classId_A);
            endElement.SetAttribute("name", name_A);
            // A changeable end is written as changeable and any other as frozen.
            if (is_A_Changeable)			    
                endElement.SetAttribute("changeability", "changeable");			
            else
                endElement.SetAttribute("changeability", "frozen");
            
            WriteBooleanAttribute(endElement, "isOrdered", is_A_Ordered);
            WriteBooleanAttribute(endElement, "isNavigable", is_A_Navigatable);
            //multiplicity goes down several levels
            if (is_A_Multiple) {
                XmlNode node = endElement.AppendChild(xmlDoc.CreateElement("UML", "AssociationEnd.multiplicity", "UML"));
                node = node.AppendChild(xmlDoc.CreateElement("UML", "Multiplicity", "UML"));
                node = node.AppendChild(xmlDoc.CreateElement("UML", "Multiplicity.range", "UML"));
                XmlElement multiplicity = (XmlElement) node.AppendChild(xmlDoc.CreateElement("UML", "MultiplicityRange", "UML"));
                multiplicity.SetAttribute("lower", "0");
                multiplicity.SetAttribute("upper", "-1");
            }
            // process role B            
            endElement = (XmlElement) connection.AppendChild(xmlDoc.CreateElement("UML", "AssociationEnd", "UML"));
            endElement.SetAttribute("xmi.id", classId_A+classId_B+"Role_B");
            endElement.SetAttribute("xmi.uid", classId_A+classId_B+"Role_B");                
            endElement.SetAttribute("visibility", GetVisibilityAsXmiString(visibility_B));
            endElement.SetAttribute("aggregation", "none");
            endElement.SetAttribute("type", classId_B);
            endElement.SetAttribute("name", name_B);
            if (is_B_Changeable)			    
                endElement.SetAttribute("changeability", "changeable");			
            else
                endElement.SetAttribute("changeability", "frozen");
            
            WriteBooleanAttribute(endElement, "isOrdered", is_B_Ordered);
            WriteBooleanAttribute(endElement, "isNavigable", is_B_Navigatable);
            //multiplicity goes down several levels
            if (is_B_Multiple) {
                XmlNode node = endElement.AppendChild(xmlDoc.CreateElement("UML", "AssociationEnd.multiplicity", "UML"));
                node = node.AppendChild(xmlDoc.CreateElement("UML", "Multiplicity", "UML"));
                node = node.AppendChild(xmlDoc.CreateElement("UML", "Multiplicity.range", "UML"));
                XmlElement multiplicity = (XmlElement) node.AppendChild(xmlDoc.CreateElement("UML", "MultiplicityRange", "UML"));
                multiplicity.SetAttribute("lower", "0");
                multiplicity.SetAttribute("upper", "-1");
            }                         
        }
		#endregion
	}
}
