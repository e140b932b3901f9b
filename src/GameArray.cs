using System;
using Boo.Lang;
using UnityEngine;

/// <summary>
/// No members; the component only marks an object.
/// </summary>
[Serializable]
public class GameArray : MonoBehaviour
{
}
