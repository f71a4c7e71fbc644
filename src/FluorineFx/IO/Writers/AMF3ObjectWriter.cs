/*
 * Chooses the AMF3 encoding for a general object. With legacy collections on, lists go out as an
 * AMF3 array; otherwise they are wrapped in an ArrayCollection. Exceptions are wrapped in
 * ExceptionASO, and everything else is written as an AMF3 object as it is.
 */
using System;
using System.Collections;
using FluorineFx.IO;
using FluorineFx.AMF3;

namespace FluorineFx.IO.Writers
{
	internal class AMF3ObjectWriter : IAMFWriter
	{
		#region IAMFWriter Members

		public bool IsPrimitive
		{
			get { return false; }
		}

		public void WriteData(AMFWriter writer, object data)
		{
			// The checks run in order, so an object that is both IList and IDictionary takes the
			// list path.
			if(data is IList)
			{
				if(writer.UseLegacyCollection)
				{
					writer.WriteByte((byte)AMF3TypeCode.Array);
					writer.WriteAMF3Array(data as IList);
				}
				else
				{
					writer.WriteByte((byte)AMF3TypeCode.Object);
					object ac = new ArrayCollection(data as IList);
					writer.WriteAMF3Object(ac);
				}
			}
			else if(data is IDictionary)
			{
				writer.WriteByte((byte)AMF3TypeCode.Object);
				writer.WriteAMF3Object(data);
			}
			else if(data is Exception)
			{
				writer.WriteByte((byte)AMF3TypeCode.Object);
				writer.WriteAMF3Object(new ExceptionASO(data as Exception));
			}
			else if(data is IExternalizable)
			{
				writer.WriteByte((byte)AMF3TypeCode.Object);
				writer.WriteAMF3Object(data);
			}
			else
			{
				writer.WriteByte((byte)AMF3TypeCode.Object);
				writer.WriteAMF3Object(data);
			}
		}

		#endregion
	}
}
