/*
 * Enumerates two speech kinds, HI and THANKS.
 */
using UnityEngine;

public enum SpeechType {
	HI, THANKS
}
