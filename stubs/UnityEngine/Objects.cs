// Stands in for the Unity engine: objects, components, transforms, sound and assets, with the
// members that the game's scripts call. There is no renderer.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// Copies a whole object tree, each object with new components of its own.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			GameObject l_copy = new GameObject((GameObject)original);
			l_copy.name = original.name + "(Clone)";
			return l_copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T>() => gameObject.GetComponent<T>();

		internal virtual Component Copy() => (Component)MemberwiseClone();
	}

	public class MonoBehaviour : Component
	{
		internal bool m_started;

		internal override Component Copy()
		{
			MonoBehaviour l_copy = (MonoBehaviour)base.Copy();
			l_copy.m_started = false;
			return l_copy;
		}
	}

	public sealed class GameObject : Object
	{
		readonly List<Component> m_components = new List<Component>();

		public Transform transform { get; }

		internal IReadOnlyList<Component> Components => m_components;

		/// <summary>
		/// A new object lies at the root of the loaded scene. With RectTransform among the
		/// components, that is its transform, as for every UI object in Unity.
		/// </summary>
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
			i_attach(transform);
			foreach (Type l_type in components)
			{
				if (l_type != typeof(RectTransform))
				{
					i_attach((Component)Activator.CreateInstance(l_type));
				}
			}
			PlayerLoop.AddRoot(this);
		}

		internal GameObject(GameObject original)
		{
			name = original.name;
			foreach (Component l_component in original.m_components)
			{
				i_attach(l_component.Copy());
			}
			transform = GetComponent<Transform>();
			PlayerLoop.AddRoot(this);
			for (int i = 0; i < original.transform.childCount; i++)
			{
				new GameObject(original.transform.GetChild(i).gameObject).transform.SetParent(transform);
			}
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T l_component = new T();
			i_attach(l_component);
			return l_component;
		}

		public T GetComponent<T>()
		{
			foreach (Component l_component in m_components)
			{
				if (l_component is T l_found)
				{
					return l_found;
				}
			}
			return default;
		}

		/// <summary>
		/// Finds an object of the loaded scene by name, or by a slash path that starts at an
		/// object of the first name and goes down through its children.
		/// </summary>
		public static GameObject Find(string name)
		{
			string[] l_parts = name.Split('/', 2);
			foreach (GameObject l_object in PlayerLoop.SceneObjects())
			{
				if (l_object.name == l_parts[0])
				{
					Transform l_found = l_parts.Length == 1 ? l_object.transform : l_object.transform.Find(l_parts[1]);
					if (l_found != null)
					{
						return l_found.gameObject;
					}
				}
			}
			return null;
		}

		void i_attach(Component component)
		{
			component.gameObject = this;
			m_components.Add(component);
		}
	}

	public class Transform : Component
	{
		List<Transform> m_children = new List<Transform>();
		Transform m_parent;
		Vector3 m_eulerAngles;

		public Vector3 position { get; set; }

		/// <summary>
		/// Each angle is kept in 0..360, as Unity reports it.
		/// </summary>
		public Vector3 eulerAngles
		{
			get => m_eulerAngles;
			set => m_eulerAngles = new Vector3(i_wrap(value.x), i_wrap(value.y), i_wrap(value.z));
		}

		public Transform parent => m_parent;
		public int childCount => m_children.Count;

		public void Rotate(Vector3 eulers)
		{
			eulerAngles = new Vector3(m_eulerAngles.x + eulers.x, m_eulerAngles.y + eulers.y, m_eulerAngles.z + eulers.z);
		}

		/// <summary>
		/// Children come in the order they were parented.
		/// </summary>
		public Transform GetChild(int index) => m_children[index];

		/// <summary>
		/// Finds a descendant by a slash path relative to this transform.
		/// </summary>
		public Transform Find(string path)
		{
			Transform l_current = this;
			foreach (string l_name in path.Split('/'))
			{
				l_current = l_current.m_children.Find(child => child.gameObject.name == l_name);
				if (l_current == null)
				{
					return null;
				}
			}
			return l_current;
		}

		public void SetParent(Transform parent)
		{
			if (m_parent == null)
			{
				PlayerLoop.RemoveRoot(gameObject);
			}
			else
			{
				m_parent.m_children.Remove(this);
			}
			m_parent = parent;
			if (parent == null)
			{
				PlayerLoop.AddRoot(gameObject);
			}
			else
			{
				parent.m_children.Add(this);
			}
		}

		internal override Component Copy()
		{
			Transform l_copy = (Transform)base.Copy();
			l_copy.m_children = new List<Transform>();
			l_copy.m_parent = null;
			return l_copy;
		}

		static float i_wrap(float angle)
		{
			float l_angle = angle % 360f;
			return l_angle < 0f ? l_angle + 360f : l_angle;
		}
	}

	public class RectTransform : Transform
	{
		public enum Axis { Horizontal, Vertical }

		public Vector2 sizeDelta { get; set; }

		/// <summary>
		/// With the anchors together, as in the game's objects, the size is the sizeDelta.
		/// </summary>
		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			sizeDelta = axis == Axis.Horizontal ? new Vector2(size, sizeDelta.y) : new Vector2(sizeDelta.x, size);
		}
	}

	public class Camera : Component
	{
		public Color backgroundColor;

		/// <summary>
		/// The first camera of the loaded scene.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject l_object in PlayerLoop.SceneObjects())
				{
					Camera l_camera = l_object.GetComponent<Camera>();
					if (l_camera != null)
					{
						return l_camera;
					}
				}
				return null;
			}
		}
	}

	public class AudioClip : Object { }
	public class Sprite : Object { }
	public class Texture2D : Object { }

	/// <summary>
	/// The console stands in for the speakers: each sound started prints its clip, pitch and
	/// whether it loops.
	/// </summary>
	public class AudioSource : Component
	{
		public AudioClip clip;
		public bool loop;
		public float pitch = 1f;

		public void Play() => i_sound(clip, loop);

		public void PlayOneShot(AudioClip clip, float volumeScale) => i_sound(clip, false);

		void i_sound(AudioClip sound, bool looped)
		{
			if (sound != null)
			{
				System.Console.WriteLine(FormattableString.Invariant($"sound {sound.name} pitch {pitch:0.00}{(looped ? " loop" : "")}"));
			}
		}
	}

	public enum CursorMode { Auto, ForceSoftware }

	public static class Cursor
	{
		/// <summary>
		/// There is no renderer, so no cursor is drawn.
		/// </summary>
		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
		{
		}
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> s_assets = new Dictionary<string, Object>();

		/// <summary>
		/// Stand-in only: registers an asset, such as a prefab, under its path. A prefab object
		/// leaves the loaded scene.
		/// </summary>
		public static void Add(string path, Object asset)
		{
			if (asset is GameObject l_object)
			{
				PlayerLoop.RemoveRoot(l_object);
			}
			s_assets[path] = asset;
		}

		public static Object Load(string path)
		{
			return path != null && s_assets.TryGetValue(path, out Object l_asset) ? l_asset : null;
		}

		/// <summary>
		/// Art and sound that no one registered are blank placeholders, named by their path.
		/// </summary>
		public static T Load<T>(string path) where T : Object, new()
		{
			if (Load(path) is T l_asset)
			{
				return l_asset;
			}
			if (path == null || !(typeof(T) == typeof(Sprite) || typeof(T) == typeof(Texture2D) || typeof(T) == typeof(AudioClip)))
			{
				return null;
			}
			T l_blank = new T { name = path };
			s_assets[path] = l_blank;
			return l_blank;
		}
	}
}
