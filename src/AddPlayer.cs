/*
 * Declares an empty MonoBehaviour that adds no fields, state or behaviour.
 */
using DG.Tweening;
using LitJson;
using PathologicalGames;
using UnityEngine;

public class AddPlayer : MonoBehaviour
{
}
