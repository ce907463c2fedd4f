/*
 * Title screen: loops music on an AudioSource added to the Canvas, rocks the hammer image, and
 * loads the "Hammertime" scene when any key is held.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class LoadLevel : MonoBehaviour
{
	GameObject m_canvasObject;
	GameObject m_hammerImageObject;
	void Start()
	{
		m_canvasObject = GameObject.Find("Canvas");
		m_canvasObject.AddComponent<AudioSource>();
		AudioSource audioSource = m_canvasObject.GetComponent<AudioSource>();
		AudioClip sound = Resources.Load<AudioClip>("Sounds/HammerSong_01");
		audioSource.loop = true;
		audioSource.clip = sound;
		audioSource.Play();
		
		m_hammerImageObject = GameObject.Find("Canvas/Hammer");
	}
	
	void Update()
	{
		if(Input.anyKey)
		{
			SceneManager.LoadScene("Hammertime", LoadSceneMode.Single);
		}
		
		// PingPong(Time.time*10, 21) runs 0 to 21 and back at 10 degrees per second, so adding 14
		// rocks the hammer between 14 and 35 degrees, about 2.1 seconds each way.
		m_hammerImageObject.GetComponent<RectTransform>().eulerAngles = new Vector3(0f, 0f, Mathf.PingPong(Time.time * 10.0f, 21.0f) + 14.0f);
	}
}
