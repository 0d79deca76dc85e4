/*
 * Holds the mission list and exposes the most recently awakened instance through a static field.
 */
using System.Collections.Generic;

using UnityEngine;

public class MissionDataManager : MonoBehaviour
{

    public static MissionDataManager instance;
    public List<Mission> missions = new List<Mission>();

    void Awake() {

        instance = this;
    }

}
