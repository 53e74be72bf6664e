using UnityEngine;

public class AudSoShortLife : MonoBehaviour {
	
	AudioSource m_AudioSource;

	// Use this for initialization
	void Start () {
		m_AudioSource = GetComponent<AudioSource>();
	}

	// Update is called once per frame
	void Update () {
		if(!m_AudioSource.isPlaying)
			Destroy(gameObject);
	}
}
