/*
 * Declares an empty serializable MonoBehaviour with no fields or methods.
 */
using System;
using UnityEngine;

[Serializable]
public class GameArray : MonoBehaviour
{
}
