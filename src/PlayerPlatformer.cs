using System.Collections;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Enedina: camina a izquierda y derecha con A/D o las flechas. GameUI la
/// desactiva (enabled = false) durante diálogos y preguntas, y Clue le pide
/// poses. Her states are played on the object's Animator.
/// </summary>
[RequireComponent(typeof(Animator))]
public class PlayerPlatformer : MonoBehaviour
{
    public float speed = 3f;

    Animator animator;
    string heldPose;
    bool interacting;

    void Awake()
    {
        animator = GetComponent<Animator>();
        animator.Play("Idle");
    }

    void Update()
    {
        // A held pose or the interact pause keeps her in place.
        if (heldPose != null || interacting) return;

        float dir = 0f;
        var kb = Keyboard.current;
        if (kb != null)
        {
            if (kb.dKey.isPressed || kb.rightArrowKey.isPressed) dir += 1f;
            if (kb.aKey.isPressed || kb.leftArrowKey.isPressed) dir -= 1f;
        }
        transform.position += new Vector3(dir * speed * Time.deltaTime, 0f, 0f);
        animator.Play(dir != 0f ? "Walk" : "Idle");
    }

    /// <summary>She stops and plays the interact pose for the given seconds.</summary>
    public void PlayInteract(float seconds)
    {
        StopAllCoroutines();
        StartCoroutine(Interact(seconds));
    }

    IEnumerator Interact(float seconds)
    {
        interacting = true;
        animator.Play("Interact");
        yield return new WaitForSeconds(seconds);
        interacting = false;
        if (heldPose == null) animator.Play("Idle");
    }

    /// <summary>Keeps the pose (for example "Back") until ReleasePose.</summary>
    public void HoldPose(string pose)
    {
        heldPose = pose;
        animator.Play(pose);
    }

    public void ReleasePose()
    {
        heldPose = null;
        animator.Play("Idle");
    }
}
