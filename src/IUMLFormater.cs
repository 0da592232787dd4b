/*
 * Declares the calls a model writer receives: a model is described as a series of Add calls that
 * refer to packages, classes, interfaces, data types and operations by string ids, followed by
 * Save to a stream. XMIFormater implements it by building an XMI document.
 */
using System;
using System.IO;

namespace AssemblyMetadata2XMI {
	/// <summary>
	/// Three access levels passed to each Add call that takes one; XMIFormater writes them as
	/// lowercase names.
	/// </summary>
	public enum Visibility {
		Public,
		Protected,
		Private
	}

	public interface IUMLFormater {
        void Initialize(string modelName);
		void AddPackage(string name, string id, string parentId, Visibility visibility);
		void AddDataType(string name, Visibility visibility);	
		void AddClass(string ownerPackageId, string name, string id, Visibility visibility, bool isAbstract);
        void AddInterface(string ownerPackageId, string name, string id, Visibility visibility);
		void AddGeneralization(string baseClassId, string childClassId, Visibility visibility);
        void AddOperation(string classId, string operationName, Visibility visibility, string returnTypeId);
		/// <summary>
		/// Kind and TypeId are plain strings that XMIFormater writes unchanged; it uses return as
		/// the kind of the return value it adds itself.
		/// </summary>
		void AddOperationParameter(string classId, string operationName, string parameterName, String kind, String TypeId);
        void AddAssociation(string classId_A, string classId_B,
                            string name_A, string name_B,
                            bool is_A_Navigatable, bool is_B_Navigatable,
                            bool is_A_Changeable, bool is_B_Changeable,
                            bool is_A_Ordered, bool is_B_Ordered, 
                            bool is_A_Multiple, bool is_B_Multiple, 
                            Visibility visibility_A, Visibility visibility_B);
        void AddAttribute(string classId, string attributeName, string attributeTypeId, Visibility visibility);
        void Save(Stream outputStream);
	}
}
