// Stands in for the Unity player's assets: the Menu and Hammertime scenes and the prefabs under
// Resources/Prefabs, built from the objects that the scripts look up, with the components that
// they get. No art is drawn.
using System;
using System.Linq;
using HammerTime;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
	public static class Scenes
	{
		/// <summary>
		/// Registers the prefabs and scenes and loads Menu, as the player does when it starts.
		/// </summary>
		public static void Boot()
		{
			Resources.Add("Prefabs/BackgroundImage", i_ui("BackgroundImage", null, typeof(Image)));
			Resources.Add("Prefabs/BorderImage", i_ui("BorderImage", null, typeof(Image)));
			GameObject l_button = i_ui("ButtonPrefab", null, typeof(Image), typeof(Button), typeof(ButtonEventHandlerScript));
			i_ui("IconImage", l_button, typeof(Image));
			i_ui("IconImageRim", l_button, typeof(Image));
			i_ui("Text", l_button, typeof(Text));
			i_ui("TitleText", l_button, typeof(Text));
			Resources.Add("Prefabs/ButtonPrefab", l_button);

			PlayerLoop.AddScene("Menu", i_buildMenu);
			PlayerLoop.AddScene("Hammertime", i_buildHammertime);
			SceneManager.LoadScene("Menu");
			PlayerLoop.RunFrame();
		}

		static void i_buildMenu()
		{
			i_ui("Hammer", i_ui("Canvas", null), typeof(Image));
			new GameObject("LevelLoader", typeof(LoadLevel));
		}

		static void i_buildHammertime()
		{
			new GameObject("Main Camera", typeof(Camera));
			GameObject l_window = i_ui("WindowCanvas", null, typeof(AudioSource), typeof(Game));
			i_ui("HammerImage", i_ui("HammerCanvas", l_window), typeof(Image));
			i_ui("WoodImage", i_ui("WoodCanvas", l_window), typeof(Image));
			i_ui("NailImage", i_ui("NailCanvas", null), typeof(Image));
			i_ui("GuiCanvas", null, typeof(AudioSource));
			// Game.i_updateScoreBar reads the children in this order: hits, $/s, nails.
			GameObject l_topBar = i_ui("TopBarImage", null, typeof(Image));
			i_ui("HitsText", l_topBar, typeof(Text));
			i_ui("EarningsText", l_topBar, typeof(Text));
			i_ui("NailsText", l_topBar, typeof(Text));
			i_ui("ScoreText", null, typeof(Text));
			i_ui("FluffText", null, typeof(TextMeshProUGUI));
			i_ui("ComboText", null, typeof(TextMeshProUGUI));
		}

		static GameObject i_ui(string name, GameObject parent, params Type[] components)
		{
			GameObject l_object = new GameObject(name, components.Prepend(typeof(RectTransform)).ToArray());
			if (parent != null)
			{
				l_object.transform.SetParent(parent.transform);
			}
			return l_object;
		}
	}
}
