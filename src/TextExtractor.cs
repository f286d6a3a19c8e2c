/*
 * Exposes a TextAsset field to be assigned in the Inspector.
 */
using UnityEngine;

public class TextExtractor : MonoBehaviour
{
    public TextAsset text;
	void Start ()
    {
        
    }
	
	void Update ()
    {
		
	}
}
