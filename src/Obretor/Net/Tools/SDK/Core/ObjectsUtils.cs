using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Reflection;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Obretor.Net.Tools.SDK.Core
{
    public static class ObjectsUtils
    {
        #region Public Methods

        /// <summary>
        /// Deep copy through binary serialization. The type and everything it references must be
        /// marked Serializable, or Serialize throws.
        /// </summary>
        public static T CloneObject<T>(T sourceObj)
        {
            // Construct a temporary memory stream
            MemoryStream stream = new MemoryStream();
            // Construct a serialization formatter that uses the memory stream
            BinaryFormatter formatter;

            //Seralize the Serializable Class to the temporary memory stream
            using (stream)
            {
                formatter = new BinaryFormatter();
                formatter.Serialize(stream, sourceObj);
                // Rewind so that deserialization reads from the first byte written.
                stream.Seek(0, System.IO.SeekOrigin.Begin);
                T returnValue = (T)formatter.Deserialize(stream);
                return returnValue;
            }            
        }


        /// <summary>
        /// Автоматическое копирование свойств и полей одного объекта в другой.
        /// Используется, когда объект нельзя клонировать через сериализацию:
        /// т.е. объект не имеет атрибутов Serializable и нельзя
        /// воссоздать его посредством конструктора (т.е отсутствует конструктор без параметров и/или 
        /// в открытом доступе нет процедур что позволяли бы полноценно заполнить данные объекта)
        /// </summary>
        /// <param name="sourceObj">Исходный объект</param>
        /// <param name="destinationObj">Объект для копирования значений членов</param>
        public static void CopyMembers(object sourceObj, object destinationObj)
        {
            CopyMembers(sourceObj, destinationObj, true, true);
        }

        /// <summary>
        /// Автоматическое копирование свойств и/или полей одного объекта в другой.
        /// Используется, когда объект нельзя клонировать через сериализацию:
        /// т.е. объект не имеет атрибутов Serializable и нельзя
        /// воссоздать его посредством конструктора (т.е отсутствует конструктор без параметров и/или 
        /// в открытом доступе нет процедур что позволяли бы полноценно заполнить данные объекта)
        /// </summary>
        /// <param name="sourceObj">Исходный объект</param>
        /// <param name="destinationObj">Объект для копирования значений членов</param>
        /// <param name="copyProperties">Флаг, указывающий будут ли копироваться свойства исходного объекта в целевой объект</param>
        /// <param name="copyFields">Флаг, указывающий будут ли копироваться поля исходного объекта в целевой объект</param>
        public static void CopyMembers(object sourceObj, object destinationObj, bool copyProperties, bool copyFields)
        {
            // Both checks run before any member is touched, so a rejected call leaves the
            // destination unchanged.
            if (sourceObj == null || destinationObj == null) throw new ArgumentNullException("Source and destination cannot be null.");
            Type sourceType = sourceObj.GetType();
            Type destinationType = destinationObj.GetType();
            // The exact runtime type is required. A derived instance is rejected even though it is
            // assignable.
            if (!ReferenceEquals(sourceType, destinationType)) throw new ArgumentException("Source and destination object must be of the same type.");

            copyMembersRecoursively(sourceObj, destinationObj, copyProperties, copyFields);
        }


        /// <summary>
        /// Matches members by name and exact declared type among public instance and static
        /// members. The copy is shallow: reference-type values end up shared by both objects. Each
        /// destination member is compared against every source member.
        /// </summary>
        private static void copyMembersRecoursively(object sourceObj, object destinationObj, bool copyProperties, bool copyFields)
        {
            Type sourceType = sourceObj.GetType();
            Type destinationType = destinationObj.GetType();

            if (copyProperties == true)
            {
                foreach (var destProperty in destinationType.GetProperties())
                {
                    // Read-only destination properties and indexers are skipped.
                    if (destProperty.CanWrite && destProperty.GetIndexParameters().Length == 0)
                    {
                        foreach (var sourceProperty in sourceType.GetProperties())
                        {
                            if (sourceProperty.CanRead && sourceProperty.Name == destProperty.Name && ReferenceEquals(sourceProperty.PropertyType, destProperty.PropertyType))
                                destProperty.SetValue(destinationObj, sourceProperty.GetValue(sourceObj, null), null);
                        }
                    }
                }
            }

            if (copyFields == true)
            {
                foreach (var destField in destinationType.GetFields())
                {
                    foreach (var sourceField in sourceType.GetFields())
                    {
                        if (sourceField.Name == destField.Name && ReferenceEquals(sourceField.FieldType, destField.FieldType)) destField.SetValue(destinationObj, sourceField.GetValue(sourceObj));
                    }
                }
            }
        }

        /// <summary>
        /// Конвертировать объект в XML документ
        /// </summary>
        /// <param name="obj">Объект</param>
        /// <returns></returns>
        public static string ConvertToXML(object obj)
        {
            return ConvertToXML(obj, false, false, Encoding.UTF8, false);
        }

        /// <summary>
        /// Конвертировать объект в XML документ
        /// </summary>
        /// <param name="obj">Объект для конвертации в XML документ</param>
        /// <param name="omitXmlDeclaration">Признак, указывающий, нужно ли создавать XML декларацию</param>
        /// <returns></returns>
        public static string ConvertToXML(object obj, bool omitXmlDeclaration)
        {
            return ConvertToXML(obj, omitXmlDeclaration, false, Encoding.UTF8, false);
        }

        /// <summary>
        /// Конвертировать объект в XML документ
        /// </summary>
        /// <param name="obj">Объект для конвертации в XML документ</param>
        /// <param name="omitXmlDeclaration">Признак, указывающий, нужно ли создавать XML декларацию</param>
        /// <param name="omitRootAttributes">Признак, указывающий что не следует сочинять атрибуты на корне XML документа</param>
        /// <returns></returns>
        public static string ConvertToXML(object obj, bool omitXmlDeclaration, bool omitRootAttributes)
        {
            return ConvertToXML(obj, omitXmlDeclaration, omitRootAttributes, Encoding.UTF8, false);
        }

        /// <summary>
        /// Конвертировать объект в XML документ
        /// </summary>
        /// <param name="obj">Объект для конвертации в XML документ</param>
        /// <param name="omitXmlDeclaration">Признак, указывающий, нужно ли создавать XML декларацию</param>
        /// <param name="textEncoding">Тип символьной кодировки XML документа</param>
        /// <returns></returns>
        public static string ConvertToXML(object obj, bool omitXmlDeclaration, Encoding textEncoding)
        {
            return ConvertToXML(obj, omitXmlDeclaration, false, textEncoding, false);
        }

        /// <summary>
        /// Конвертировать объект в XML документ
        /// </summary>
        /// <param name="obj">Объект для конвертации в XML документ</param>
        /// <param name="omitXmlDeclaration">Признак, указывающий, нужно ли создавать XML декларацию</param>
        /// <param name="omitRootAttributes">Признак, указывающий что не следует сочинять атрибуты на корне XML документа</param>
        /// <param name="textEncoding">Тип символьной кодировки XML документа</param>
        /// <returns></returns>
        public static string ConvertToXML(object obj, bool omitXmlDeclaration, bool omitRootAttributes, Encoding textEncoding)
        {
            return ConvertToXML(obj, omitXmlDeclaration, omitRootAttributes, textEncoding, false);
        }

        /// <summary>
        /// Конвертировать объект в XML документ
        /// </summary>
        /// <param name="obj">Объект для конвертации в XML документ</param>
        /// <param name="omitXmlDeclaration">Признак, указывающий, нужно ли создавать XML декларацию</param>
        /// <param name="omitRootAttributes">Признак, указывающий что не следует сочинять атрибуты на корне XML документа</param>
        /// <param name="textEncoding">Тип символьной кодировки XML документа</param>
        /// <param name="raiseExceptions">Если истина, тогда ошибки будут возбуждать исключения, иначе null</param>
        /// <returns></returns>
        public static string ConvertToXML(object obj, bool omitXmlDeclaration, bool omitRootAttributes, Encoding textEncoding, bool raiseExceptions)
        {
            try
            {
                // A null object yields an empty string. Null is returned only for a failure when
                // raiseExceptions is false.
                if (obj == null) return string.Empty;
             

                if (textEncoding == null) textEncoding = Encoding.UTF8;
                XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
                xmlWriterSettings.IndentChars = "\t";
                xmlWriterSettings.Indent = true;
                xmlWriterSettings.Encoding = textEncoding;
                xmlWriterSettings.OmitXmlDeclaration = omitXmlDeclaration;

                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                // An empty prefix and namespace pair stops the serializer from adding its default
                // xmlns:xsi and xmlns:xsd attributes to the root element.
                if (omitRootAttributes == true) ns.Add("", "");

                string resultXmlString = String.Empty;
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    using (StreamWriter streamWriter = new StreamWriter(memoryStream, textEncoding))
                    {
                        using (XmlWriter xmlWriter = XmlTextWriter.Create(streamWriter, xmlWriterSettings))
                        {
                            XmlSerializer serializer = new XmlSerializer(obj.GetType());
                            serializer.Serialize(xmlWriter, obj, ns);
                        }
                        // The XmlWriter is closed first, so all it holds reaches the StreamWriter,
                        // which is flushed before the stream is read back. The UTF-8 byte-order
                        // mark written first by the StreamWriter is detected and dropped by the
                        // StreamReader, so the string starts with the XML itself; other encodings are
                        // read back with the one they were written in.
                        streamWriter.Flush();
                        memoryStream.Position = 0;

                        using (StreamReader srStreamReader = new StreamReader(memoryStream, textEncoding))
                        {
                            resultXmlString = srStreamReader.ReadToEnd();
                        }
                    }
                }

                return resultXmlString;
            }
            catch (Exception exc)
            {
                // With raiseExceptions false, any failure becomes null, which differs from the
                // empty string returned for a null object.
                if (raiseExceptions == true) throw exc; else return null;
            }
        }

        /// <summary>
        /// Создать экземпляр объекта на основании его xml-описания
        /// </summary>
        /// <param name="xml">XML описание</param>
        /// <param name="type">Тип объекта</param>
        public static object GetInstanceFromXML(string xml, Type type)
        {
            // Null or empty xml returns null without building a serializer. Whitespace-only text
            // still goes to Deserialize.
            if (string.IsNullOrEmpty(xml)) return null;
            XmlSerializer serializer = new XmlSerializer(type);
            using (StringReader stringReader = new StringReader(xml))
            {

                using (XmlTextReader reader = new XmlTextReader(stringReader))
                {
                    // With no resolver, the reader does not load external DTDs or entities
                    // referenced by the document.
                    reader.XmlResolver = null;

                    return serializer.Deserialize(reader);

                }
            }
        }

        /// <summary>
        /// Создать экземпляр объекта на основании его xml-описания
        /// </summary>
        /// <typeparam name="T">Тип объекта</typeparam>
        /// <param name="xml">XML описание</param>
        public static T GetInstanceFromXML<T>(string xml)
        {
            // Null or empty xml gives default(T): null for reference types, zero-initialised for
            // value types.
            if (string.IsNullOrEmpty(xml)) return default(T);
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using (StringReader stringReader = new StringReader(xml))
            {

                using (XmlTextReader reader = new XmlTextReader(stringReader))
                {
                    reader.XmlResolver = null;
                       
                    return (T)serializer.Deserialize(reader);

                }
            }
        }


        /// <summary>
        /// Сформировать суть объекта на основании его xml-описания
        /// </summary>
        /// <typeparam name="T">Тип объекта</typeparam>
        /// <param name="xml">Xml описание объекта</param>
        /// <param name="objectToLoad">Экземпляр исходного объекта</param>
        public static void LoadInstanceFromXML<T>(string xml, ref T objectToLoad)
        {
         
            // Unlike GetInstanceFromXML, whitespace-only text counts as empty here and throws.
            if(xml == null || xml.Trim().Length == 0) throw new ArgumentException("xml source cannot be null or empty");
            // When T is a value type this check never fires.
            if(objectToLoad == null) throw new ArgumentException("objectToLoad cannot be nothing");

            T newInstance = GetInstanceFromXML<T>(xml);                             
            // Only properties are copied, so public fields of objectToLoad keep their values and
            // the caller's reference is left unchanged; a value type is copied through a box and
            // then written back. CopyMembers requires the parsed instance to have the same
            // runtime type as objectToLoad, so loading into a derived instance throws
            // ArgumentException.
            object target = objectToLoad;
            if (objectToLoad != null) CopyMembers(newInstance, target, true, false);
            objectToLoad = (T)target;
        }
        #endregion
    }
}
