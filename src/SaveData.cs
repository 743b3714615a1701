/*
 * Holds game progress (buildings, skills, locations, currencies, boss levels) and turns it into a
 * byte array and back with BinaryFormatter. ToBytes serializes the whole object graph, private
 * fields included, into a memory stream. FromBytes reads it back through SaveDataBinder, which
 * throws on any type IsAllowed rejects.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

[Serializable]
public class SaveData
{
	Building[] allBuilds; //идёт сохранением
	Skill[][] allSkills; //идёт сохранением
	LocationsClass[] allLocations; //идёт сохранением
	public int coins;
	public int gems;
	int[] skillPoints;

	int bossSlimeLvl, bossGhostLvl;

	public SaveData() {

	}

	public void InitBuilds() {
		
	}

	public static byte[] ToBytes(SaveData data)
	{
		byte[] bytesArray;

		BinaryFormatter binaryFormatter = new BinaryFormatter();
		using (MemoryStream memoryStream = new MemoryStream())
		{
			binaryFormatter.Serialize(memoryStream, data);
			bytesArray = memoryStream.ToArray();
		}

		return bytesArray;
	}

	public static SaveData FromBytes(byte[] data)
	{
		SaveData result;
		using (MemoryStream memStream = new MemoryStream())
		{
			BinaryFormatter binForm = new BinaryFormatter();
			binForm.Binder = new SaveDataBinder();
			memStream.Write(data, 0, data.Length);
			// Write leaves the position at the end, so without this rewind Deserialize would find
			// no data and throw.
			memStream.Seek(0, SeekOrigin.Begin);
			// The cast throws if the stream's root object is not a SaveData.
			SaveData obj = (SaveData)binForm.Deserialize(memStream);

			result = obj;
		}
		return result;
	}

	// Limits deserialization to the game's own types and plain system value/collection types.
	sealed class SaveDataBinder : SerializationBinder
	{
		public override Type BindToType(string assemblyName, string typeName)
		{
			// GetType gives null for a name it cannot resolve, which ends in the exception below.
			Type type = Type.GetType(typeName + ", " + assemblyName);
			if (type != null && IsAllowed(type))
			{
				return type;
			}
			throw new SerializationException("Type not allowed in save data: " + typeName);
		}

		static bool IsAllowed(Type type)
		{
			if (type.IsArray)
			{
				// Arrays are judged by their element type, so Skill[][] recurses twice down to
				// Skill.
				return IsAllowed(type.GetElementType());
			}
			// A closed generic passes only if its definition and every type argument pass.
			if (type.IsGenericType && !type.IsGenericTypeDefinition)
			{
				if (!IsAllowed(type.GetGenericTypeDefinition()))
				{
					return false;
				}
				foreach (Type argument in type.GetGenericArguments())
				{
					if (!IsAllowed(argument))
					{
						return false;
					}
				}
				return true;
			}
			// Delegates are refused even from the game's own assembly, since this check runs
			// first.
			if (typeof(Delegate).IsAssignableFrom(type))
			{
				return false;
			}
			if (type.Assembly == typeof(SaveData).Assembly)
			{
				return true;
			}
			if (type.Assembly == typeof(object).Assembly)
			{
				return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
					|| type == typeof(DateTime) || type == typeof(TimeSpan)
					|| type.Namespace == "System.Collections.Generic";
			}
			return false;
		}
	}
}
