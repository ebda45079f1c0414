using System;
using UnityEngine;

public class PigmentAgent : MonoBehaviour
{

    /// <summary>
    /// Direction and speed to move with.
    /// </summary>
    private Vector3 distance = new Vector3(0.1f, 0.0f, 0.0f);
    private float speed = 1;

    // Color of Object
    private Color color;

    // Update is called once per frame
    void Update()
    {
        // Moves the parent, because the pigment's root object carries its position.
        transform.parent.position += distance * speed * Time.deltaTime;
    }

    public void SetDistance(Vector3 distance) { this.distance = distance; }
    public void SetSpeed(float speed) { this.speed = speed; }

    public Color GetColor() { return color; }
    public void SetColor(Color color) { this.color = color; }

}
