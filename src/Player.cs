/*
 * Detects a crash by casting a short ray through the screen centre each frame. On a hit during
 * play, it runs the game-over sequence across the menu, track, timer, audio and score globals.
 * Explode spawns the crash effect attached to the player.
 */
using System;
using UnityEngine;

[Serializable]
public class Player : MonoBehaviour
{
    private Vector3 positionBeforeCollision;

    private Vector3 rotationBeforeCollision;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        Ray ray = Camera.main.ScreenPointToRay(new Vector2(Screen.width / 2f, Screen.height / 2f));
        // The origin is pulled back one unit along the camera's forward, so the 1.8-unit ray
        // reaches 0.8 units beyond its original start.
        ray.origin = ray.origin - Camera.main.transform.forward.normalized;
        if (Physics.Raycast(ray, 1.8f) && Globals.gameState == State.game)
        {
            // Switching to the menu state first makes the gameState check fail on later frames, so
            // this sequence runs once per crash.
            Globals.gameState = State.menu;
            StartCoroutine(Globals.menu.MenuEnabled(true, 0f));
            StartCoroutine(Globals.menu.GameMenuEnabled(false, 0f));
            if (Time.timeScale == 0f)
            {
                Debug.Log("TimeScale was a zero");
            }
            Globals.menu.PauseGame(false);
            Globals.menu.menuScore = Globals.score;
            Globals.lightColor = Color.red;
            Globals.track.StopAllCoroutines();
            Globals.track.StartCoroutine(Globals.track.SetSpeed(0.8f, 2f));
            Globals.track.Clear();
            Globals.track.SetDefaultColors();
            Globals.gameColors.nextChangeDistance = 10000;
            Globals.gameColors.nextColorPoint = 0;
            StartCoroutine(Globals.timer.Hide(0.1f));
            Explode();
            StartCoroutine(Globals.menu.ShowMain(4f, 0f));
            StartCoroutine(Globals.menu.GradientFade(1f, 4f, 0f));
            if (Globals.sound != 0)
            {
                Globals.mainAudioSource.clip = Globals.data.sound.crash;
                Globals.mainAudioSource.Play();
            }
            if (Globals.music != 0)
            {
                Globals.musicTheme.Pause();
            }
            Globals.gameCounter++;
            Sys.SaveScore();
            print("GameOver");
        }
    }

    public virtual void FixedUpdate()
    {
        positionBeforeCollision = transform.position;
        rotationBeforeCollision = transform.eulerAngles;
    }

    public virtual void Explode()
    {
        // The effect is parented to the player and placed one unit along its local z, so it moves
        // with the player.
        GameObject explosion = (GameObject)UnityEngine.Object.Instantiate(Globals.data.other.explosion, Vector3.zero, Quaternion.identity);
        explosion.transform.parent = Globals.player.transform;
        explosion.transform.localPosition = new Vector3(0f, 0f, 1f);
        explosion.transform.localEulerAngles = Vector3.zero;
    }
}
