/*
 * Serializes objects derived from CFileData by reflection: each subclass passes its version number
 * and the names of the fields to persist. Save writes the version, then each named field in sorted
 * name order as a type code followed by its payload. Load reads the version, hands a mismatched
 * one to the subclass's Baptize, then reads the values back in the same order and assigns them to
 * the fields. Nested CFileData values and lists carry a FileDataTypes id, so ReadFileData and
 * ReadList can rebuild the concrete type. Save and Load must therefore agree on the field list and
 * its order for a given version.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;


namespace SolviZa.LemonCore
{
    /// <summary>
    /// Two-way map between TFileData values and concrete CFileData types. Saving uses it to write
    /// an id; loading uses it to choose which type to construct.
    /// </summary>
    static class FileDataTypes
    {
        /// <summary>
        /// Both maps are filled once in the static constructor and only read afterwards.
        /// </summary>
        static Dictionary<TFileData, Type> EnumAssociations;
        static Dictionary<Type, TFileData> TypeAssociations;

        // Link each of my members with the correct id enum.
        static FileDataTypes()
        {
            // Every TFileData value needs a case below. An unmapped value throws inside the static
            // constructor, so the first use of FileDataTypes fails with a
            // TypeInitializationException.
            Array values = Enum.GetValues(typeof(TFileData));
            EnumAssociations = new Dictionary<TFileData, Type>(values.Length);
            TypeAssociations = new Dictionary<Type, TFileData>(values.Length);

            foreach (TFileData enumVal in values)
            {
                Type associatedType;
                switch (enumVal)
                {
                    case TFileData.AssessmentData:
                        associatedType = typeof(CAssessmentData);
                        break;
                    case TFileData.FilterAssessmentData:
                        associatedType = typeof(CFilterAssessmentData);
                        break;
                    case TFileData.PlayerSessionData:
                        associatedType = typeof(CPlayerSessionData);
                        break;
                    case TFileData.ProtocolAssessmentData:
                        associatedType = typeof(CProtocolAssessmentData);
                        break;
                    case TFileData.SingleSessionData:
                        associatedType = typeof(CSingleSessionData);
                        break;
                    case TFileData.GameData:
                        associatedType = typeof(CGameData);
                        break;
                    case TFileData.AttentionData:
                        associatedType = typeof(CAttentionData);
                        break;
                    default:
                        throw new Exception("Unexpected file data type: " + enumVal);
                }

                // Walks the base-type chain from the immediate base up to object. For example,
                // CAttentionData's base is CFileData, so the first step sets the flag.
                bool inheritsCorrectly = false;
                Type type = associatedType.BaseType;
                while (type != typeof(object) && !inheritsCorrectly)
                {
                    if (type == typeof(CFileData))
                    {
                        inheritsCorrectly = true;
                    }
                    else
                    {
                        type = type.BaseType;
                    }
                }

                if (!inheritsCorrectly)
                {
                    throw new Exception("Cannot assocate " + enumVal +
                      " with " + associatedType +
                      ".\n" + associatedType + " does not inherit from " + typeof(CFileData) + "!");
                }


                // Add throws on a duplicate key, so mapping two enum values to the same type also
                // fails here.
                EnumAssociations.Add(enumVal, associatedType);
                TypeAssociations.Add(associatedType, enumVal);
            }
        }

        /// <summary>
        /// Used when saving. An unregistered type throws here, so no id is written that could not
        /// be read back.
        /// </summary>
        public static TFileData GetEnumFromType(Type type)
        {
            if (!TypeAssociations.ContainsKey(type))
            {
                throw new Exception("Unknown file data type: " + type);
            }

            return TypeAssociations[type];
        }

        /// <summary>
        /// Used when loading. An id read from the file that is not a known enum value throws here.
        /// </summary>
        public static Type GetTypeFromEnum(TFileData enumVal)
        {
            if (!EnumAssociations.ContainsKey(enumVal))
            {
                throw new Exception("Unexpected file data enumeration: " + enumVal);
            }

            return EnumAssociations[enumVal];
        }
    }



    abstract class CFileData
    {
        /// <summary>
        /// These codes are written to the file as ints, and their declaration order fixes those
        /// values. Inserting or reordering members changes what existing files decode to.
        /// </summary>
        enum TSupportedTypes
        {
            Int,
            Double,
            Float,
            Bool,
            String,
            Blob,
            Guid,
            DateTime,
            FileData,
            Meta_Array
        }

        /// <summary>
        /// Written at the start of every Save and compared against the file's version on Load.
        /// </summary>
        protected readonly int LatestVersion;      // Must be a primitive type so that we can template.
        private readonly IEnumerable<string> FieldNames;
        /// <summary>
        /// Set when Load meets a different version; cleared by Save and Create.
        /// </summary>
        bool _Baptized;
        protected bool Baptized { get { return _Baptized; } }

        public CFileData(int latestVersion_, params string[] fieldNames_)
        {
            LatestVersion = latestVersion_;

            // Copying and then sorting fixes the save order whatever order the names are passed
            // in. For example, CAttentionData passes "_Date", "_AverageReactionMs" and they are
            // stored as _AverageReactionMs, then _Date.
            List<string> sortedFields = new List<string>(fieldNames_.Length);
            sortedFields.AddRange(fieldNames_);

            // CAREFUL!!!

            // .Net reflection may (unofficially) preserve the order in which fields are declared.  I haven't tried it.  Even when this happens,
            // the order may not mirror the order in which the fields appear in the class declaration.  For this reason,
            // alphabetically sort the field names.  This lets me list the names in any order that's best for the logic AND it
            // allows me to abandon them in the future without breaking compatibility with the saved files.   After I checked in the game logic,
            // Xamarin upgraded from .net 4.0 to .net 4.5.  The new runtime differentiates between derived classes.  Classes 
            // derived from CFileData came out in an order that was sorted by the
            // declaration order in the inherited classes rather than the declaration order in the base class!   If I didn't apply the sort 
            // here an exception would be thrown early in the load process.


            sortedFields.Sort();
            FieldNames = sortedFields;
        }

        /// <summary>
        /// Implementations report whether this object, or any CFileData it contains, was loaded
        /// from a mismatched version.
        /// </summary>
        public abstract bool AnyMemberBaptized();
        /// <summary>
        /// Load calls this with the version it read and the reader positioned just after it, before
        /// any field is read.
        /// </summary>
        protected abstract void Baptize(int dirtyVersion, CFileReadWrite fileReadWrite);


        public virtual void Save(CFileReadWrite fileReadWrite)
        {
            // The version comes first so that Load can check it before decoding any field.
            fileReadWrite.WriteInt(LatestVersion);

            foreach (string fieldName in FieldNames)
            {
                const BindingFlags bindingFlags =
                  BindingFlags.NonPublic |
                  BindingFlags.Public |
                  BindingFlags.Instance;

                // Fields are looked up on the runtime type, and GetField does not return private
                // fields declared in a base class. Each listed name must therefore be declared on
                // the concrete class or be non-private.
                FieldInfo fieldInfo = GetType().GetField(fieldName, bindingFlags);
                object fieldVal = fieldInfo.GetValue(this);

                // Top-level fields carry their own type code, so ReadValue can decode them without
                // knowing the field's declared type.
                SaveValue(fileReadWrite, fieldVal, true);
            }

            // Reached only after every field was written, so a failed write leaves the flag
            // unchanged.
            _Baptized = false;
        }

        /// <summary>
        /// The value must be non-null, since its runtime type, not the field's declared type,
        /// selects the code.
        /// </summary>
        void SaveValue(CFileReadWrite fileReadWrite, object value, bool writeTypeCode)
        {
            TSupportedTypes typeCode = GetTypeCode(value.GetType());

            if (writeTypeCode)
            {
                fileReadWrite.WriteInt((int)typeCode);
            }

            switch (typeCode)
            {
                case TSupportedTypes.Int: fileReadWrite.WriteInt((int)value); break;
                case TSupportedTypes.Blob: fileReadWrite.WriteBlob((byte[])value); break;
                case TSupportedTypes.Bool: fileReadWrite.WriteBool((bool)value); break;
                case TSupportedTypes.Double: fileReadWrite.WriteDouble((double)value); break;
                case TSupportedTypes.Float: fileReadWrite.WriteFloat((float)value); break;
                case TSupportedTypes.Guid: fileReadWrite.WriteGuid((Guid)value); break;
                case TSupportedTypes.String: fileReadWrite.WriteString((string)value); break;
                case TSupportedTypes.DateTime: fileReadWrite.WriteDateTime((DateTime)value); break;
                case TSupportedTypes.FileData: SaveFileData(fileReadWrite, (CFileData)value); break;

                // Only a top-level value may be a list. List elements arrive with writeTypeCode
                // false, so a list nested inside a list throws.
                case TSupportedTypes.Meta_Array:
                    if (writeTypeCode)
                        SaveArray(fileReadWrite, (IList)value);
                    else
                        throw new Exception("Array recursion not supported in file save/load.");
                    break;

                default: throw new Exception("Unexpected type code: " + typeCode);
            }
        }

        TSupportedTypes GetTypeCode(Type type)
        {
            if (type == typeof(int)) return TSupportedTypes.Int;
            if (type == typeof(double)) return TSupportedTypes.Double;
            if (type == typeof(float)) return TSupportedTypes.Float;
            if (type == typeof(bool)) return TSupportedTypes.Bool;
            if (type == typeof(string)) return TSupportedTypes.String;
            // Blob is tested before IList because byte[] also implements IList. CFileData is
            // likewise tested before IList.
            if (type == typeof(byte[])) return TSupportedTypes.Blob;
            if (type == typeof(Guid)) return TSupportedTypes.Guid;
            if (type == typeof(DateTime)) return TSupportedTypes.DateTime;
            if (typeof(CFileData).IsAssignableFrom(type)) return TSupportedTypes.FileData;
            if (typeof(IList).IsAssignableFrom(type)) return TSupportedTypes.Meta_Array;

            throw new Exception("Unsupported file field type: " + type);
        }

        void SaveArray(CFileReadWrite fileReadWrite, IList array)
        {
            // Properties of the array.
            Type listType = array.GetType();
            // The element type is the list's first generic argument, so the value must be a
            // generic list such as List<T>. All its elements share this one code instead of
            // writing a code each.
            Type elementType = listType.GetGenericArguments()[0];
            TSupportedTypes elementTypeCode = GetTypeCode(elementType);

            // Layout after the Meta_Array code: element type code, count, then the declared
            // element type's id for CFileData elements only, then the elements.
            fileReadWrite.WriteInt((int)elementTypeCode);
            fileReadWrite.WriteInt(array.Count);

            if (elementTypeCode == TSupportedTypes.FileData)
            {
                TFileData elementFileEnum = FileDataTypes.GetEnumFromType(elementType);
                fileReadWrite.WriteInt((int)elementFileEnum);
            }


            // Write each element.
            foreach (object element in array)
            {
                // Each CFileData element still writes its own type id through SaveFileData, and
                // ReadFileData reads that id back for each element.
                SaveValue(fileReadWrite, element, false);
            }
        }

        void SaveFileData(CFileReadWrite fileReadWrite, CFileData value)
        {
            // The concrete type's id precedes the nested object's own version and fields, so
            // ReadFileData knows what to construct.
            int fileDataEnum = (int)FileDataTypes.GetEnumFromType(value.GetType());
            fileReadWrite.WriteInt(fileDataEnum);
            value.Save(fileReadWrite);
        }


        /// <summary>
        /// Clears the version flag for an object that is created fresh rather than loaded.
        /// </summary>
        public virtual void Create()
        {
            _Baptized = false;
        }

        public virtual void Load(CFileReadWrite fileReadWrite)
        {
            // The version is read before any field. For example, a file written at 1000 and loaded
            // by a class whose LatestVersion is 1000 skips Baptize.
            int dirtyVersion = fileReadWrite.ReadInt();
            if (dirtyVersion != LatestVersion)
            {
                Baptize(dirtyVersion, fileReadWrite);
                // Set only after Baptize returns, so the flag stays false if Baptize throws.
                _Baptized = true;
            }

            // Fields are read in the same sorted order that Save wrote them. Each value must be
            // assignable to its field; a list, for example, comes back as a List<T> of the element
            // type.
            foreach (string fieldName in FieldNames)
            {
                const BindingFlags bindingFlags =
                  BindingFlags.NonPublic |
                  BindingFlags.Public |
                  BindingFlags.Instance;

                FieldInfo fieldInfo = GetType().GetField(fieldName, bindingFlags);
                object value = ReadValue(fileReadWrite);
                fieldInfo.SetValue(this, value);
            }
        }

        object ReadValue(CFileReadWrite fileReadWrite)
        {
            int typeCodeInt = fileReadWrite.ReadInt();
            // The int is cast without a range check. An unknown value falls to the default case in
            // ReadTypedValue and throws.
            TSupportedTypes typeCode = (TSupportedTypes)typeCodeInt;

            return ReadTypedValue(fileReadWrite, typeCode, true);
        }

        object ReadTypedValue(CFileReadWrite fileReadWrite, TSupportedTypes typeCode, bool allowArrays)
        {
            switch (typeCode)
            {
                case TSupportedTypes.Int: return fileReadWrite.ReadInt();
                case TSupportedTypes.Blob: return fileReadWrite.ReadBlob();
                case TSupportedTypes.Bool: return fileReadWrite.ReadBool();
                case TSupportedTypes.Double: return fileReadWrite.ReadDouble();
                case TSupportedTypes.Float: return fileReadWrite.ReadFloat();
                case TSupportedTypes.Guid: return fileReadWrite.ReadGuid();
                case TSupportedTypes.String: return fileReadWrite.ReadString();
                case TSupportedTypes.DateTime: return fileReadWrite.ReadDateTime();
                case TSupportedTypes.FileData: return ReadFileData(fileReadWrite);

                case TSupportedTypes.Meta_Array:
                    if (allowArrays)
                        return ReadList(fileReadWrite);
                    else
                        throw new Exception("Array recursion not supported in file save/load.");

                default: throw new Exception("Unexpected type code: " + typeCode);
            }
        }

        CFileData ReadFileData(CFileReadWrite fileReadWrite)
        {
            TFileData fileDataEnum = (TFileData)fileReadWrite.ReadInt();
            Type type = FileDataTypes.GetTypeFromEnum(fileDataEnum);

            // The concrete type needs a public parameterless constructor for
            // Activator.CreateInstance. Its own Load then reads the version and fields that
            // SaveFileData wrote.
            CFileData value = (CFileData)Activator.CreateInstance(type);
            value.Load(fileReadWrite);

            return value;
        }

        IList ReadList(CFileReadWrite fileReadWrite)
        {
            // Read array properties.
            TSupportedTypes typeCode = (TSupportedTypes)fileReadWrite.ReadInt();
            // Reads in the order SaveArray wrote: element code, count, then an id only for
            // CFileData elements.
            int elementCount = fileReadWrite.ReadInt();

            // Find the type of the array in the C# world.  Some may be redundant, but all are easier than 
            // opening a new template context or fiddling with circular dependencies.
            Type valueType = null;
            switch (typeCode)
            {
                case TSupportedTypes.Blob: valueType = typeof(byte[]); break;
                case TSupportedTypes.Bool: valueType = typeof(bool); break;
                case TSupportedTypes.Double: valueType = typeof(double); break;
                case TSupportedTypes.Float: valueType = typeof(float); break;
                case TSupportedTypes.Guid: valueType = typeof(Guid); break;
                case TSupportedTypes.Int: valueType = typeof(int); break;
                case TSupportedTypes.String: valueType = typeof(string); break;
                case TSupportedTypes.DateTime: valueType = typeof(DateTime); break;

                case TSupportedTypes.FileData:
                    // The declared element type's id written by SaveArray. Each element still
                    // reads its own id in ReadFileData.
                    TFileData valueTypeEnum = (TFileData)fileReadWrite.ReadInt();
                    valueType = FileDataTypes.GetTypeFromEnum(valueTypeEnum);
                    break;

                default: throw new Exception("Unsupported array type: " + typeCode);
            }

            // Finish the job, instantiating the array and filling it with values.
            Type listType = typeof(List<>);
            // Builds List<valueType> at run time, so the result can be assigned to a List<T> field
            // through reflection.
            Type concrete = listType.MakeGenericType(valueType);
            IList resultList = (IList)Activator.CreateInstance(concrete);

            for (int valueIndex = 0; valueIndex < elementCount; valueIndex++)
            {
                // Elements carry no type code, so the list's code is reused for each one;
                // allowArrays false rejects nested lists.
                object value = ReadTypedValue(fileReadWrite, typeCode, false);
                resultList.Add(value);
            }


            return resultList;
        }
    }
}
