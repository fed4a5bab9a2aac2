/*
 * Scene component exposing a prop's logo MeshRenderer to other code.
 */
using UnityEngine;

public class StagePropScript : MonoBehaviour
{
    public MeshRenderer LogoRender;
}
