/*
 * Declares typed read and write calls keyed by property name, in which each read takes a default
 * value to return for an absent entry. ReadValue and WriteValue choose the conversion from a Type,
 * and Obj.ReadFrom and WriteTo use only these two, passing each data field's type and current
 * value. ObjBase.WriteToXml disposes its writer with using.
 */
using System;

namespace SyvaBex.Types
{
	/// <summary>
	/// Provides an interface to write an objects or read properties of it.
	/// </summary>
	public interface IObjectReaderWriter : IDisposable
	{
		int ReadInt32(string propName, int defValue);
		long ReadLong(string propName, long defValue);
		double ReadDouble(string propName, double defValue);
		float ReadFloat(string propName, float defValue);
		decimal ReadDecimal(string propName, decimal defValue);
		bool ReadBool(string propName, bool defValue);
		string ReadString(string propName, string defValue);
		DateTime ReadDate(string propName, DateTime defValue);
		DateTime ReadDateTime(string propName, DateTime defValue);
		object ReadValue(string propName, Type t, object defValue);

		void WriteInt32(string propName, int value);
		void WriteLong(string propName, long value);
		void WriteDouble(string propName, double value);
		void WriteFloat(string propName, float value);
		void WriteDecimal(string propName, decimal value);
		void WriteBool(string propName, bool value);
		void WriteString(string propName, string value);
		void WriteDate(string propName, DateTime value);
		void WriteDateTime(string propName, DateTime value);
		void WriteValue(string propName, Type t, object value);
	}
}
