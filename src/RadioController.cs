/*
 * Cycles a radio through six stations: OFF and five genres. Each ChangeRadio call moves to the
 * next genre and plays a random clip from Resources under Radio/Playlists/<genre>/<0-3>. After the
 * last genre it wraps to OFF and stops playback, and then it shows the station label in textRadio.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;


public class RadioController : MonoBehaviour
{
    public AudioSource _audioSource;
    private AudioClip _audioClip;

    public TextMeshProUGUI textRadio;

    int currentRadio;

    List<string> musicTypes = new List<string>();

    void Awake()
    {
        musicTypes.Add("OFF");
        musicTypes.Add("Classic");
        musicTypes.Add("Country");
        musicTypes.Add("Pop");
        musicTypes.Add("Rap");
        musicTypes.Add("Rock");
    }

    // Start is called before the first frame update
    void Start()
    {
        // Setting the index to the last station makes the first ChangeRadio wrap to 0, so the
        // radio starts switched off.
        currentRadio = musicTypes.Count - 1;

        ChangeRadio();
    }

    public void ChangeRadio()
    {
        
        if(currentRadio < musicTypes.Count - 1)
        {
            currentRadio++;
            _audioSource.Stop();
            // Random.Range with int arguments excludes the upper bound, so r is 0 to 3 and each
            // genre folder needs clips named 0 through 3.
            int r = Random.Range(0,4);
            Debug.Log(r);
            _audioClip = Resources.Load("Radio/Playlists/" + musicTypes[currentRadio] + "/" + r) as AudioClip;
            _audioSource.PlayOneShot(_audioClip, 1);
            _audioSource.volume = .7f;
        }
        else if(currentRadio == musicTypes.Count - 1)
        {
            currentRadio = 0;
            _audioSource.Stop();
        }

       // The labels follow the order of musicTypes, with index 0 meaning off.
       switch(currentRadio)
       {
            case 0:
                 textRadio.text = "OFF RADIO";
            break;
            case 1:
                 textRadio.text = "99,2 RADIO";
            break;
            case 2:
                 textRadio.text = "100,7 RADIO";
            break;
            case 3:
                 textRadio.text = "106,5 RADIO";
            break;
            case 4:
                 textRadio.text = "140,3 RADIO";
            break;
            case 5:
                 textRadio.text = "157,2 RADIO";
            break;
       }
       
    }
}
