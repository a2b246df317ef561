using System;
using System.Collections;
using System.Collections.Generic;
using Sfs2X.Entities.Data;

namespace TaldaRio
{
	// The admin channel: commands sent as "admin.command" come back from the server to the registered
	// handler, which answers through "admin.response".
	public abstract partial class GameClient
	{
		public const string CMD_ADMIN_COMMAND = "admin.command";
		public const string CMD_ADMIN_RESPONSE = "admin.response";

		public enum AdminCommandType
		{
			GameCommand1 = 1,
			GameCommand2
		}

		public enum AdminCommandResponseType
		{
			Success = 0,
			Error = 1
		}

		public class AdminCommand
		{
			private static int nextId;

			public int Id { get; private set; }
			public AdminCommandType Type { get; private set; }
			public Hashtable Data { get; private set; }

			public AdminCommand(AdminCommandType type, Hashtable data) : this(++nextId, type, data)
			{
			}

			public AdminCommand(int id, AdminCommandType type, Hashtable data)
			{
				Id = id;
				Type = type;
				Data = data;
			}

			public void FinishCommand(AdminCommandResponseType result, Hashtable data = null)
			{
				SFSObject parameters = SFSObject.NewInstance();
				parameters.PutInt("id", Id);
				parameters.PutInt("type", (int)Type);
				parameters.PutInt("result", (int)result);
				parameters.PutSFSObject("data", ToSFSObject(data ?? new Hashtable()));
				Instance.smartfox.Send(Instance.CreateExtensionRequest(CMD_ADMIN_RESPONSE, parameters));
			}
		}

		private readonly Dictionary<AdminCommandType, Action<AdminCommand>> adminHandlers = new Dictionary<AdminCommandType, Action<AdminCommand>>();

		public void RegisterAdminCommand(AdminCommandType type, Action<AdminCommand> handler)
		{
			adminHandlers[type] = handler;
		}

		public void SendAdminCommand(AdminCommand command)
		{
			SFSObject parameters = SFSObject.NewInstance();
			parameters.PutInt("id", command.Id);
			parameters.PutInt("type", (int)command.Type);
			parameters.PutSFSObject("data", ToSFSObject(command.Data ?? new Hashtable()));
			smartfox.Send(CreateExtensionRequest(CMD_ADMIN_COMMAND, parameters));
		}

		private void OnAdminCommand(ServerCommand command)
		{
			AdminCommand admin = new AdminCommand(command.Params.GetInt("id"), (AdminCommandType)command.Params.GetInt("type"),
				ToHashtable(command.Params.GetSFSObject("data")));
			Action<AdminCommand> handler;
			if (adminHandlers.TryGetValue(admin.Type, out handler))
			{
				handler(admin);
			}
			else
			{
				admin.FinishCommand(AdminCommandResponseType.Error);
			}
		}

		#region Hashtable <-> SFSObject

		private static SFSObject ToSFSObject(Hashtable table)
		{
			SFSArray values = SFSArray.NewInstance();
			SFSObject result = SFSObject.NewInstance();
			foreach (DictionaryEntry entry in table)
			{
				Add(values, entry.Value);
				object value = values.GetElementAt(values.Size() - 1);
				string key = entry.Key.ToString();
				if (value == null) result.PutNull(key);
				else if (value is bool) result.PutBool(key, (bool)value);
				else if (value is byte) result.PutByte(key, (byte)value);
				else if (value is int) result.PutInt(key, (int)value);
				else if (value is long) result.PutLong(key, (long)value);
				else if (value is double) result.PutDouble(key, (double)value);
				else if (value is string) result.PutUtfString(key, (string)value);
				else if (value is ISFSObject) result.PutSFSObject(key, (ISFSObject)value);
				else result.PutSFSArray(key, (ISFSArray)value);
			}
			return result;
		}

		private static void Add(ISFSArray array, object value)
		{
			if (value == null) array.AddNull();
			else if (value is bool) array.AddBool((bool)value);
			else if (value is byte) array.AddByte((byte)value);
			else if (value is Enum || value is int || value is short) array.AddInt(Convert.ToInt32(value));
			else if (value is long) array.AddLong((long)value);
			else if (value is float || value is double) array.AddDouble(Convert.ToDouble(value));
			else if (value is string) array.AddUtfString((string)value);
			else if (value is Hashtable) array.AddSFSObject(ToSFSObject((Hashtable)value));
			else if (value is IEnumerable)
			{
				SFSArray inner = SFSArray.NewInstance();
				foreach (object item in (IEnumerable)value)
				{
					Add(inner, item);
				}
				array.AddSFSArray(inner);
			}
			else array.AddUtfString(value.ToString());
		}

		private static Hashtable ToHashtable(ISFSObject obj)
		{
			Hashtable result = new Hashtable();
			if (obj == null)
			{
				return result;
			}
			foreach (string key in obj.GetKeys())
			{
				result[key] = FromSFS(ReadValue(obj, key));
			}
			return result;
		}

		private static object FromSFS(object value)
		{
			if (value is ISFSObject)
			{
				return ToHashtable((ISFSObject)value);
			}
			ISFSArray array = value as ISFSArray;
			if (array == null)
			{
				return value;
			}
			ArrayList list = new ArrayList();
			for (int i = 0; i < array.Size(); i++)
			{
				list.Add(FromSFS(array.GetElementAt(i)));
			}
			return list;
		}

		// ISFSObject has no untyped getter: try the types that ToSFSObject writes.
		private static object ReadValue(ISFSObject obj, string key)
		{
			if (obj.IsNull(key))
			{
				return null;
			}
			Func<object>[] readers =
			{
				() => obj.GetInt(key), () => obj.GetUtfString(key), () => obj.GetBool(key), () => obj.GetByte(key),
				() => obj.GetLong(key), () => obj.GetDouble(key), () => obj.GetSFSObject(key), () => obj.GetSFSArray(key)
			};
			foreach (Func<object> read in readers)
			{
				try
				{
					return read();
				}
				catch (InvalidCastException)
				{
				}
			}
			return null;
		}

		#endregion
	}
}
