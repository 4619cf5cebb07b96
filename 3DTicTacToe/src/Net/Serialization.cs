/*
 * Turns a Turn or a Player into a JObject and reads them back, with a Turn holding its Player as a
 * nested object. The color is stored as a four-number array in A, R, G, B order, and
 * DeserializePlayer reads the same positions back.
 */
using System.Windows.Media;
using Newtonsoft.Json.Linq;
using TicTacToe.Core;

namespace _3DTicTacToe.Net
{
	internal static class Serialization
	{
		public static JObject Serialize(this Turn turn)
		{
			return new JObject
					   {
						new JProperty("Player", turn.Player.Serialize()),
						new JProperty("X1", turn.X1),
						new JProperty("X2", turn.X2),
						new JProperty("X3", turn.X3)
					   };
		}

		public static JObject Serialize(this TicTacToe.Core.Player player)
		{
			return new JObject
					   {
						new JProperty("Name", player.Name),
						new JProperty("Color",
							new JArray {player.Color.A, player.Color.R, player.Color.G, player.Color.B}),
						new JProperty("ID", player.ID)
					   };
		}

		public static Turn DeserializeTurn(JObject obj)
		{
			var player = DeserializePlayer((JObject) obj["Player"]);

			var x1 = (int) obj["X1"];
			var x2 = (int) obj["X2"];
			var x3 = (int) obj["X3"];

			// Coordinates are passed to Turn in X1, X2, X3 order.
			return new Turn(player, new[] {x1, x2, x3});
		}

		public static TicTacToe.Core.Player DeserializePlayer(JObject obj)
		{
			var name = obj.Value<string>("Name");
			var id = obj.Value<string>("ID");
			var color = obj.Value<JArray>("Color");

			// Each color component is read as an int and then narrowed to a byte.
			var a = (byte) (int) color[0];
			var r = (byte) (int) color[1];
			var g = (byte) (int) color[2];
			var b = (byte) (int) color[3];

			return new TicTacToe.Core.Player(name, new Color {A = a, R = r, G = g, B = b}, id);
		}
	}
}
