/*
 * Plain holder grouping the three cameras and the start, end, glow and follow-node objects of one
 * tutorial event.
 */
using UnityEngine;

public class TutorialEvent
{
    public GameObject cam1;
    public GameObject cam2;
    public GameObject cam3;
    public GameObject start;
    public GameObject end;
    public GameObject endGlow;
    public GameObject followNode;
}
