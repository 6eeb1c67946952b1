using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pressure plate that opens every door of the same colour while anything overlaps it.
/// </summary>
public class ButtonPhysic : MonoBehaviour
{
    public enum DeviceColor
    {
        Red,
        Green,
        Blue
    }

    private Animator ani;
    public DeviceColor colour;
    private int countOfContacts;

    List<GameObject> doors = new List<GameObject>();

    private void Awake()
    {
        ani = gameObject.GetComponent<Animator>();

        // Doors are gathered once in Awake, so doors spawned later are not linked.
        for (int i = 0; i < FindObjectsOfType<DoorPhysic>().Length; i++)
        {
            DoorPhysic door = FindObjectsOfType<DoorPhysic>()[i];
            if(door.colour == colour)
            {
                print(door);
                doors.Add(door.gameObject);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        // Counts overlapping colliders so that several bodies can hold the plate down together.
        countOfContacts++;
    }

    private void OnTriggerExit2D(Collider2D coll)
    {
        countOfContacts--;
    }

    // Update is called once per frame
    void Update()
    {
        // While pressed, the doors are opened every frame; they are closed once, when the plate is
        // released, so an idle plate of the same colour leaves them alone.
        if (countOfContacts > 0)
        {
            SetDoor(true);
            ani.SetInteger("state", 1);
        }
        else if (ani.GetInteger("state") == 1)
        {
            SetDoor(false);
            ani.SetInteger("state", 0);
        }
    }

    void SetDoor(bool isOpen)
    {
        if (!isOpen) {
            for (int i = 0; i < doors.Count; i++)
            {
                doors[i].GetComponent<DoorPhysic>().SetState(0);
            }
        }
        else
        {
            for (int i = 0; i < doors.Count; i++)
            {
                doors[i].GetComponent<DoorPhysic>().SetState(1);
            }
        }
    }
}
