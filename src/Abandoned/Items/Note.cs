/*
 * Note data: a lookup uid, a heading and a message body.
 */
using System;

namespace Abandoned.Items
{
	[Serializable]
	public class Note
	{
		public string Uid;
		public string Heading;
		public string Message;
	}
}
