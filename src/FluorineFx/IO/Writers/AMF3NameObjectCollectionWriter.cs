/*
 * Serializes a NameObjectCollectionBase as an AMF3 object. If the type's default member has a
 * string-indexed overload, each key and its indexed value are copied into an ASObject, and that
 * ASObject is written. Otherwise the collection itself goes to WriteAMF3Object.
 */
using System;
using System.Collections.Specialized;
using System.Reflection;

namespace FluorineFx.IO.Writers
{
	internal class AMF3NameObjectCollectionWriter : IAMFWriter
	{
		#region IAMFWriter Members

		public bool IsPrimitive
		{
			get{ return false; }
		}

		public void WriteData(AMFWriter writer, object data)
		{
			NameObjectCollectionBase nameObjectCollection = data as NameObjectCollectionBase;

			// Only the first DefaultMemberAttribute is used. A type without one, or whose named
			// property has no string-keyed overload, falls through to the plain write at the end.
			object[] attrs = nameObjectCollection.GetType().GetCustomAttributes(typeof(DefaultMemberAttribute), false);
			if( attrs != null && attrs.Length > 0 )
			{
				DefaultMemberAttribute dma = attrs[0] as DefaultMemberAttribute;
				PropertyInfo definitionPropInfo = nameObjectCollection.GetType().GetProperty(dma.MemberName, new Type[]{typeof(string)});
				if(definitionPropInfo!=null)
				{
					ASObject obj = new ASObject();
					for(int i=0; i<nameObjectCollection.Keys.Count; i++)
					{
						string key = nameObjectCollection.Keys[i];
						object value = definitionPropInfo.GetValue(nameObjectCollection, new object[]{key});
						obj.Add(key, value);
					}
					writer.WriteByte((byte)AMF3TypeCode.Object);
					writer.WriteAMF3Object(obj);
					return;
				}
			}
			writer.WriteByte((byte)AMF3TypeCode.Object);
			writer.WriteAMF3Object(data);
		}
		#endregion
	}
}
