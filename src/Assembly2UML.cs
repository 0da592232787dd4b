using System;
using System.Collections;
using System.Collections.Specialized;
using System.Reflection;

namespace AssemblyMetadata2XMI
{

	
	/// <summary>
	/// Summary description for Assembly2UML.
	/// </summary>
	public class Assembly2UML
	{
		//The progress event handler delegate
		public delegate ProgressStatus SerializationProgressHandler(object sender, int MinBound, int MaxBound, int Current, string CurrentTaskDescription );
		//The progress status
		public enum ProgressStatus { Continue = 0, Abort = 1 };

		//The instance of the strategy that serialize the entities
		private IUMLFormater umlFormater;

		//Flag indicating if the serializer should serialize private classes
		public bool GenratePrivateClasses = true;

		//Flag indicating if the serializer should serialize the class public fileds
		public bool GenrateClassProperties = true;

		//Flag indicating if the serializer should serialize the class public methods
		public bool GenrateClassMethods = true;

		//Flag indicating if the serializer should serialize the arguments of the class method
		public bool GenrateMethodsArguments = true;

		/// <summary>
		/// This method initializes the serializer for the instance of the strategy that has been used.
		/// </summary>
		public Assembly2UML( IUMLFormater umlFormater  )
		{
			//set the formater
			this.umlFormater = umlFormater;
		}

		/// <summary>
		/// This method serilailize that entites of the assembly in UML format.
		/// </summary>
		public bool Serialize( Assembly assembly, SerializationProgressHandler progressHandler )
		{
			//Get the total steps for a progress indicator control
			int totalSteps = assembly.GetTypes().Length * 3;
			//Initialize the steps count
			int steps = 0;
			//Raise the progress event 
			if( ( progressHandler != null ) && ( progressHandler( this, 0, totalSteps, steps, string.Empty ) == ProgressStatus.Abort ) )
				//return false to abort serialization
				return false;

			//Initialize the strategy with the assembly
			umlFormater.Initialize( assembly.FullName );

			//Add packages
			StringCollection packages = new StringCollection();
			// Namespaces are gathered with duplicates dropped, so a package is declared once
			// however many types share it.
			foreach (Type t in assembly.GetTypes())
			{
				if (!packages.Contains(t.Namespace))
					packages.Add(t.Namespace);
			}
			foreach (string packageId in packages)
			{
				// Types in the global namespace have a null Namespace, which gets no package
				// element.
				if (packageId != null)
					umlFormater.AddPackage(packageId, packageId, null, Visibility.Public );
			}
			

			//the full names of the types already added to the uml
			StringCollection addedTypeNames = new StringCollection();

			//enumerate thorugh the types in the assembly
			Type[] typesColl = assembly.GetTypes();

			//Create the classes within the package
			foreach( Type classType in typesColl )
			{
				//Raise the progress event 
				if( ( progressHandler != null ) && ( progressHandler( this, 0, totalSteps, steps++, "Creating classes and interfaces" ) == ProgressStatus.Abort ) )
					//return false to abort serialization
					return false;

				//check whether the type was already added
				if( addedTypeNames.Contains( classType.FullName ) == false )
				{
					// A type is added only once, keyed by full name, so the generalization pass
					// below can test membership by FullName.
					if( IsClassProcessable( classType ) )
					{ 
						//Add a class in the formater if it is not an interface
						if( classType.IsInterface == false )
							umlFormater.AddClass( classType.Namespace, classType.Name, classType.FullName, GetTypeVisibility( classType ), classType.IsAbstract );
						else
							//add an interface
							OnAddInterface( classType );

						//Add this type name to the collection
						addedTypeNames.Add( classType.FullName );	
					}
				}			
			}

			//Enumrate the types again to create generalization between classes and intefaces
			foreach( Type classType in typesColl )
			{
				//Raise the progress event 
				if( ( progressHandler != null ) && ( progressHandler( this, 0, totalSteps, steps++, "Add generalization between classes and interfaces" ) == ProgressStatus.Abort ) )
					//return false to abort serialization
					return false;

				// This runs after every class and interface has been added, so a generalization
				// never names a type that has not been created yet.
				if( IsClassProcessable( classType ) == true )
				{
					// Base types from outside this assembly (System.Object, for example) are never
					// in the collection, so no generalization is drawn to them. Interfaces have a
					// null BaseType and are skipped.
					if( ( classType.BaseType != null ) && ( addedTypeNames.Contains( classType.BaseType.FullName ) ) && ( addedTypeNames.Contains( classType.FullName ) ) )
						umlFormater.AddGeneralization(classType.BaseType.FullName, classType.FullName, GetTypeVisibility( classType.BaseType ) );
				}
			}

			//enumerate through the assembly 
			foreach( Type classType in assembly.GetTypes() )
			{
				//Raise the progress event 
				if( ( progressHandler != null ) && ( progressHandler( this, 0, totalSteps, steps++, "Add operations, attributes and associations" ) == ProgressStatus.Abort ) )
					//return false to abort serialization
					return false;

				// Methods are added before properties, and any return or parameter type not yet
				// seen is declared as a data type first, so each operation refers to a known
				// element.
				if( IsClassProcessable( classType ) == true )
				{
					//add methods of class
					foreach( MethodInfo classMethod in classType.GetMethods() )
					{

						//Generate methods of the class if specified
						if( ( GenrateClassMethods ) && ( !classMethod.IsPrivate ) )
						{
							//Add return type if it is not available
							if( addedTypeNames.Contains( classMethod.ReturnType.FullName ) == false )
							{
								//Add this type name to the collection
								addedTypeNames.Add( classMethod.ReturnType.FullName );
								//Add a data type element
								umlFormater.AddDataType( classMethod.ReturnType.FullName, Visibility.Public );
							}

							//Add c lass operation					
							OnAddMethod( classType, classMethod );
			
							//iterate through method parameters
							foreach( ParameterInfo paramInfo in classMethod.GetParameters() )
							{
								//iterate through method parameters
								if( ( GenrateClassMethods ) && ( GenrateMethodsArguments ) )
								{
									//Add parameter type if it is not available
									if( addedTypeNames.Contains( paramInfo.ParameterType.FullName ) == false )
									{
										//Add this type name to the collection
										addedTypeNames.Add( paramInfo.ParameterType.FullName );
										//Add a data type element
										umlFormater.AddDataType( paramInfo.ParameterType.FullName, Visibility.Public );
									}
									//Add the operation parameter
									AddMethodParameter( classType, classMethod, paramInfo );
								} 
							}							
						}						
					}
					
					//list to keep track of added properties
					StringCollection addedProperties = new StringCollection();
					//Add class properties
					foreach( PropertyInfo property in classType.GetProperties() )
					{
						// A property takes one of three shapes: an indexable enumerable becomes an
						// association to the indexer's element type, a CollectionBase subclass
						// with Add becomes an association to Add's first parameter type, and
						// anything else becomes an attribute.
						if( GenrateClassProperties )
						{
							// GetInterface matches by name, so any type implementing IEnumerable
							// counts here, strings and arrays included.
							bool isIEnumerable = (property.PropertyType.GetInterface("IEnumerable") != null);
							// An indexer compiles to get_Item; GetMember lists every overload, where
							// GetMethod would throw AmbiguousMatchException on a second indexer.
							bool hasItem = isIEnumerable && (property.PropertyType.GetMember("get_Item").Length != 0);

							// hasAdd is tested only after isCollectionBase, so GetMethod("Add") is
							// never called on types that are not collections.
							bool isCollectionBase=property.PropertyType.IsSubclassOf(typeof(CollectionBase));
							bool hasAdd=isCollectionBase && (property.PropertyType.GetMethod("Add")!=null);

							if( isIEnumerable && hasItem)
							{

								// The element type comes from the first indexer's return type; for a
								// List<Order>, that is Order's full name.
								string associatedClass = ((MethodInfo) property.PropertyType.GetMember("get_Item")[0]).ReturnType.FullName;

								bool isMultiple=false;

					

								// Only IList implementers are marked multiple; other indexable
								// enumerables give a single-valued end.
								if(property.PropertyType.GetInterface("IList")!=null )
								{
									isMultiple=true;
								}
								
								// The B end is always ordered; isMultiple gives it its range.
								OnAddAssociation(classType.FullName, associatedClass, "", property.Name, false, true, false, true, false, isMultiple, Visibility.Private, Visibility.Public );
							}
							else if(isCollectionBase && hasAdd)
							{
								MethodInfo method= property.PropertyType.GetMethod("Add");

								// A parameterless Add gives no element type, so the property falls
								// through to the attribute branch below.
								bool isParameterDefined=method.GetParameters().Length!=0;

								if(isParameterDefined)
								{

									// The first parameter of Add is taken as the element type; for
									// Add(Order item), that is Order.
									string associatedClass = property.PropertyType.GetMethod("Add").GetParameters()[0].ParameterType.FullName;
                                    
									bool isMultiple=false;

									

									if(property.PropertyType.GetInterface("IList")!=null )
									{
										isMultiple=true;
									}
									
									// Arguments match the indexer branch above, so both collection
									// shapes appear the same in the model.
									OnAddAssociation(classType.FullName, associatedClass, "", property.Name, false, true, false, true, false, isMultiple, Visibility.Private, Visibility.Public );



								}
								else
								{
									//Add the type name to the list
									if( addedTypeNames.Contains( property.PropertyType.FullName ) == false )
									{
										//Add the data type to the UML 
										umlFormater.AddDataType( property.PropertyType.FullName, Visibility.Public );
										//Add the type name to the list
										addedTypeNames.Add( property.PropertyType.FullName );
									}

									//Check if the property is not already added
									if( addedProperties.Contains( property.Name ) == false )
									{
				
										//Add its field as an attribute
										OnAddAttribute( classType, property );

										//Remember the property as added
										addedProperties.Add( property.Name );
									}

								}
							}
							else
							{

							//Add the type name to the list
							if( addedTypeNames.Contains( property.PropertyType.FullName ) == false )
							{
								//Add the data type to the UML 
								umlFormater.AddDataType( property.PropertyType.FullName, Visibility.Public );
								//Add the type name to the list
								addedTypeNames.Add( property.PropertyType.FullName );
							}

							//Check if the property is not already added
							if( addedProperties.Contains( property.Name ) == false )
							{
				
								//Add its field as an attribute
								OnAddAttribute( classType, property );

								//Remember the property as added
								addedProperties.Add( property.Name );
							}
							}
						} //end of if generate class properties loop
					} //end of for each property loop
				} //end if is class processable
			}// end of for each class loop

			//Raise the progress event 
			if( progressHandler != null) 
				progressHandler( this, 0, totalSteps, totalSteps, "Completed" );

			// Reaching here means every pass ran without the handler asking to abort; an abort
			// returns false early.
			return true;
		}

		//this method sets the visibility of the class /interface is its public one otherwise  
		//the visibility is marked private.
		protected Visibility GetTypeVisibility( Type t )
		{
			// A nested type is never IsPublic, so a public one is told by IsNestedPublic.
			if( t.IsPublic || t.IsNestedPublic )
				return Visibility.Public;
			else
				return Visibility.Private; 
		}

		/// <summary>
		/// This method adds an interface in the uml.
		/// </summary>
		protected void OnAddInterface( Type interfaceType )
		{
			//add an interface
			umlFormater.AddInterface( interfaceType.Namespace, interfaceType.Name, interfaceType.FullName, GetTypeVisibility( interfaceType ) );
		}

		/// <summary>
		/// This method adds operation for the spec class type.
		/// </summary>
		protected void OnAddMethod( Type classType, MethodInfo classmethod  )
		{
			//set the visibities
			Visibility methodVisibility = Visibility.Protected;
			//check if the method is public
			if( classmethod.IsPublic == true )
				methodVisibility = Visibility.Public;
			//else check if this method is private 
			if( classmethod.IsPrivate == true )
				methodVisibility = Visibility.Private;

			//create the uml method element
			umlFormater.AddOperation( classType.FullName, classmethod.Name, methodVisibility, classmethod.ReturnType.FullName );
		}

		/// <summary>
		/// This method adds the arguments passed in the class method.
		/// </summary>
		protected void AddMethodParameter( Type classType, MethodInfo classmethod, ParameterInfo paramInfo )
		{
			//determine the direction of the parameter
			// A parameter with neither IsIn nor IsOut is "in" when passed by value, and "inout"
			// when it is a by-ref ref parameter.
			string direction = paramInfo.ParameterType.IsByRef ? "inout" : "in";
			if( paramInfo.IsIn == true )
				direction = "in";
			if( paramInfo.IsOut == true )
				direction = "out";
			// This check must come after the two above, because a parameter flagged both in and
			// out would otherwise end as "out".
			if( (paramInfo.IsOut == true ) && (paramInfo.IsIn == true ) )
				direction = "inout";

			//add method parameter
			umlFormater.AddOperationParameter( 
				classType.FullName,
				classmethod.Name,
				paramInfo.Name, 
				direction, 
				paramInfo.ParameterType.FullName 
				);

		}

		/// <summary>
		/// This method adds an attribute in the uml strategy.
		/// </summary>
		protected void OnAddAttribute( Type classType, PropertyInfo property )
		{
			//this attribute is added in the control
			umlFormater.AddAttribute( classType.FullName, property.Name, property.PropertyType.FullName, Visibility.Public );
		}

		/// <summary>
		/// This method adds an association in the uml formater.
		/// </summary>
		protected void OnAddAssociation( string classId_A, string classId_B, string name_A, string name_B, bool is_A_Navigatable, bool is_B_Navigatable, bool is_A_Ordered, bool is_B_Ordered, bool is_A_Multiple, bool is_B_Multiple, Visibility visibility_A, Visibility visibility_B )
		{
			// The two false values passed between the navigability and ordering flags are fixed
			// here and cannot be set by callers.
			umlFormater.AddAssociation( classId_A, classId_B, name_A, name_B, is_A_Navigatable, is_B_Navigatable, false, false, is_A_Ordered, is_B_Ordered, is_A_Multiple, is_B_Multiple, visibility_A, visibility_B );
		}

		/// <summary>
		/// This method checks whether serializer should process this class
		/// </summary>
		protected bool IsClassProcessable( Type classType )
		{
			//Check if not public, and the serailizer is instructed to not process private classes
			if( ( GetTypeVisibility( classType ) != Visibility.Public ) && ( GenratePrivateClasses == false ) )
				return false;

			// Public types, and every type when GenratePrivateClasses is true, are processed.
			return true;
		}

	}
}
