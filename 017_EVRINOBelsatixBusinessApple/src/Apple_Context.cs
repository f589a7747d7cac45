/*
 * Holds per-authenticator sign-in values: a fixed client identifier and a random GUID state, which
 * the constructor sets again on creation.
 */
using System;
using System.Net.Http;
using System.Text.Json;
using System.Web;
using EVRINO.Belsatix.Business_Apple.Models;

namespace EVRINO.Belsatix.Business_Apple
{
	internal class Apple_Context {

		public string Device_Id { get; private set; }

		public readonly string Client_Id = "YOUR_APPLE_CLIENT_ID";
		public string State { get; private set; } = Guid.NewGuid().ToString();

		public Apple_Context() {
			this.State = Guid.NewGuid().ToString();
		}
	}

}
