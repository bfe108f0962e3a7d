/*
 * Extension wrappers that forward to ObjectsUtils, either to copy members onto another object or
 * to serialize an object to an XML string using UTF-8.
 */
using System.Text;

namespace Obretor.Net.Tools.SDK.Core.ExtensionMethods
{
    public static class ObjectExtensions
    {
        public static void CopyMembersTo(this object v,object destination, bool copyProperties, bool copyFields)
        {
            ObjectsUtils.CopyMembers(v, destination, copyProperties, copyFields);
        }

        public static void CopyPropertiesTo(this object v, object destination)
        {
            // Copies properties only, because copyFields is passed as false.
            ObjectsUtils.CopyMembers(v, destination, true, false); 
        }


        public static string ToXml(this object v,bool omitXmlDeclararion,bool omitRootAttributes)
        {
            return ObjectsUtils.ConvertToXML(v,omitXmlDeclararion,omitRootAttributes ,Encoding.UTF8, true); 
        }

        public static string ToXml(this object v)
        {
            // Passes false for both omit flags, so the XML declaration and root attributes are
            // kept.
            return ObjectsUtils.ConvertToXML(v, false, false,Encoding.UTF8, true);
        }

    }
}
