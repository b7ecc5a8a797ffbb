// Stand-in for the star effect plug-in on the end screen: it keeps how many stars it should light.
using UnityEngine;

public class starFxController : MonoBehaviour
{
    public int ea;
}
