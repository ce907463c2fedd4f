// Stands in for the Unity player: runs frames for typed commands, a line each, and prints what
// the screen would show after each. There is no renderer.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
	public static class Program
	{
		public const string Usage = "usage: key NAME | click [N] | buy hammer|nail|wood|auto | wait SECONDS | quit";
		static readonly string[] s_shop = { "hammer", "nail", "wood", "auto" };

		static void Main()
		{
			Scenes.Boot();
			Console.Write(Screen());
			string l_line;
			while ((l_line = Console.ReadLine()) != null && l_line.Trim() != "quit")
			{
				if (l_line.Trim().Length == 0)
				{
					continue;
				}
				Console.Write(Run(l_line) ? Screen() : Usage + "\n");
			}
		}

		/// <summary>
		/// Runs the frames of one typed command; a bad command runs none and gives false.
		/// </summary>
		public static bool Run(string line)
		{
			string[] l_words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			string l_argument = l_words.Length == 2 ? l_words[1] : null;
			if (l_words.Length > 2)
			{
				return false;
			}
			switch (l_words[0])
			{
				case "key":
					string l_name = Enum.GetNames<KeyCode>().FirstOrDefault(name => string.Equals(name, l_argument, StringComparison.OrdinalIgnoreCase));
					if (l_name == null || l_name == "None")
					{
						return false;
					}
					Input.Press(Enum.Parse<KeyCode>(l_name));
					PlayerLoop.RunFrame();
					PlayerLoop.RunFrame();
					return true;
				case "click":
					int l_count = 1;
					if (l_argument != null && (!int.TryParse(l_argument, out l_count) || l_count < 1))
					{
						return false;
					}
					for (int i = 0; i < l_count; i++)
					{
						Input.PressMouseButton(0);
						PlayerLoop.RunFrame();
						PlayerLoop.RunFrame();
					}
					return true;
				case "buy":
					int l_index = Array.IndexOf(s_shop, l_argument);
					GameObject l_button = PlayerLoop.SceneObjects().Where(obj => obj.GetComponent<Button>() != null).ElementAtOrDefault(l_index);
					if (l_index < 0 || l_button == null)
					{
						return false;
					}
					// As Unity's EventSystem: the pointer enters, the mouse goes down, the button
					// fires, the pointer leaves.
					l_button.GetComponent<IPointerEnterHandler>()?.OnPointerEnter(new PointerEventData());
					Input.PressMouseButton(0);
					PlayerLoop.RunFrame();
					l_button.GetComponent<Button>().onClick.Invoke();
					l_button.GetComponent<IPointerExitHandler>()?.OnPointerExit(new PointerEventData());
					PlayerLoop.RunFrame();
					return true;
				case "wait":
					if (!float.TryParse(l_argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float l_seconds) || l_seconds <= 0f)
					{
						return false;
					}
					for (int i = 0; i < Math.Round(l_seconds / Time.deltaTime); i++)
					{
						PlayerLoop.RunFrame();
					}
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// The loaded scene's name, then a line for every text that is not empty and every image
		/// with a sprite or a turn.
		/// </summary>
		public static string Screen()
		{
			StringBuilder l_screen = new StringBuilder("== " + PlayerLoop.sceneName + "\n");
			foreach (GameObject l_object in PlayerLoop.SceneObjects())
			{
				string l_path = l_object.name;
				for (Transform l_parent = l_object.transform.parent; l_parent != null; l_parent = l_parent.parent)
				{
					l_path = l_parent.gameObject.name + "/" + l_path;
				}
				Text l_text = l_object.GetComponent<Text>();
				TextMeshProUGUI l_tmp = l_object.GetComponent<TextMeshProUGUI>();
				string l_shown = l_text?.text ?? l_tmp?.text;
				if (!string.IsNullOrEmpty(l_shown))
				{
					l_screen.Append($"text  {l_path} \"{l_shown}\" {i_hex(l_text?.color ?? l_tmp.color)}\n");
				}
				Image l_image = l_object.GetComponent<Image>();
				float l_turn = l_object.transform.eulerAngles.z;
				if (l_image != null && (l_image.sprite != null || l_turn != 0f))
				{
					l_screen.Append(FormattableString.Invariant($"image {l_path} {l_image.sprite?.name ?? "-"} z={l_turn:0.0}\n"));
				}
			}
			return l_screen.ToString();
		}

		static string i_hex(Color color)
		{
			int[] l_channels = new[] { color.r, color.g, color.b, color.a }.Select(value => (int)Math.Round(Math.Clamp(value, 0f, 1f) * 255f)).ToArray();
			return "#" + string.Concat(l_channels.Take(l_channels[3] == 255 ? 3 : 4).Select(value => value.ToString("X2")));
		}
	}
}
