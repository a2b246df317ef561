/*
 * Adds an admin command channel to GameClient. AdminCommand carries an id, a type and a Hashtable
 * payload. SendAdminCommand sends one out; OnAdminCommand rebuilds an incoming one and passes it,
 * by type, to the handler from RegisterAdminCommand. FinishCommand answers under the same id and
 * type. Payloads go through converters that map Hashtable values to SFS ints, bytes and nested
 * arrays and back again.
 */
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
			/// <summary>
			/// Shared counter for locally made ids; it is incremented before use, so the first id
			/// is 1.
			/// </summary>
			private static int nextId;

			public int Id { get; private set; }
			public AdminCommandType Type { get; private set; }
			public Hashtable Data { get; private set; }

			public AdminCommand(AdminCommandType type, Hashtable data) : this(++nextId, type, data)
			{
			}

			/// <summary>
			/// Incoming commands keep the sender's id, so the response can be matched to its
			/// request.
			/// </summary>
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
				// A null payload is sent as an empty object.
				parameters.PutSFSObject("data", ToSFSObject(data ?? new Hashtable()));
				// Goes through the static Instance, not an owning client, to reach the connection.
				Instance.smartfox.Send(Instance.CreateExtensionRequest(CMD_ADMIN_RESPONSE, parameters));
			}
		}

		private readonly Dictionary<AdminCommandType, Action<AdminCommand>> adminHandlers = new Dictionary<AdminCommandType, Action<AdminCommand>>();

		public void RegisterAdminCommand(AdminCommandType type, Action<AdminCommand> handler)
		{
			// Registering a type again replaces its handler.
			adminHandlers[type] = handler;
		}

		public void SendAdminCommand(AdminCommand command)
		{
			SFSObject parameters = SFSObject.NewInstance();
			parameters.PutInt("id", command.Id);
			parameters.PutInt("type", (int)command.Type);
			parameters.PutSFSObject("data", ToSFSObject(command.Data));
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
				// A type with no handler is answered at once with Error and empty data.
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
				// Each value is first written to a scratch array by Add, then read back to choose
				// the put: {"n":5,"l":[1,2]} stores n as an int and l as an array of ints.
				Add(values, entry.Value);
				object value = values.GetElementAt(values.Size() - 1);
				string key = entry.Key.ToString();
				if (value is int) result.PutInt(key, (int)value);
				else result.PutSFSArray(key, (ISFSArray)value);
			}
			return result;
		}

		private static void Add(ISFSArray array, object value)
		{
			if (value is byte) array.AddByte((byte)value);
			else if (value is int) array.AddInt((int)value);
			else
			{
				// Any other value is enumerated and nested recursively, so a list of lists becomes
				// nested SFS arrays.
				SFSArray inner = SFSArray.NewInstance();
				foreach (object item in (IEnumerable)value)
				{
					Add(inner, item);
				}
				array.AddSFSArray(inner);
			}
		}

		private static Hashtable ToHashtable(ISFSObject obj)
		{
			Hashtable result = new Hashtable();
			foreach (string key in obj.GetKeys())
			{
				result[key] = FromSFS(ReadValue(obj, key));
			}
			return result;
		}

		private static object FromSFS(object value)
		{
			ISFSArray array = value as ISFSArray;
			if (array == null)
			{
				return value;
			}
			// Arrays become ArrayLists recursively, so [1,[2,3]] reads back as ArrayList{1,
			// ArrayList{2,3}}.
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
			// The first reader that does not throw InvalidCastException wins; a key holding
			// neither type gives null.
			Func<object>[] readers = { () => obj.GetInt(key), () => obj.GetSFSArray(key) };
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
