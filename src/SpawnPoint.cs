/*
 * Spawns enemy waves at this object's position and lets the player kill enemies by tapping them.
 * Each wave goes through COUNTING (a countdown of timeBetweenWaves), SPAWNING (a coroutine that
 * instantiates the wave's enemies) and WAITING (until no Enemy-tagged object remains). It then
 * moves to the next wave, wrapping to the first. Everything stops while Enemies.gameOver or
 * Enemies.pause is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnPoint : MonoBehaviour
{
    //Sounds
    public AudioClip spawnSound, deathSound;
    private bool deathSoundBool;
    private AudioSource audioSource;

    public int limit = 5;

    private float searchCountDown = 1f;

    private GameObject[] myEnemies;

    public Wave[] waves;
    private int nextWave = 0;
    public float timeBetweenWaves = 5f;
    private float waveCountDown;

    public enum SpawnState { SPAWNING, WAITING, COUNTING};

    private SpawnState state = SpawnState.COUNTING;
    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        deathSoundBool = false;
        waveCountDown = timeBetweenWaves;
    }

    // Update is called once per frame
    void Update()
    {
        if (!Enemies.gameOver)
        {

            if (!Enemies.pause)
            {
                // Detecting Touch
                myEnemies = GameObject.FindGameObjectsWithTag("Enemy");
                for (int i = 0; i < myEnemies.Length; i++)
                {

                    // A tap whose raycast hits a live enemy sets its Death parameter, which also
                    // stops its movement in Enemies or Enemy2.
                    if (!myEnemies[i].GetComponent<Animator>().GetBool("Death"))
                    {
                        if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
                        {
                            Ray ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
                            RaycastHit hit = new RaycastHit();

                            if (Physics.Raycast(ray, out hit) && hit.collider.gameObject == myEnemies[i])
                            {
                                Debug.Log(hit.collider.gameObject);
                                deathSoundBool = true;
                                myEnemies[i].GetComponent<Animator>().SetBool("Death", true);


                            }
                        }
                    }
                    else
                    {
                        // The death sound plays once after a kill, and only once the audio source
                        // is idle; until then the flag stays set.
                        if (deathSoundBool && !audioSource.isPlaying)
                        {
                            audioSource.PlayOneShot(deathSound, 0.7F);
                            deathSoundBool = false;

                        }
                        // Dead enemies are destroyed after the current animation state's length
                        // plus 0.5 s. The call repeats on every frame while the object still
                        // exists.
                        Destroy(myEnemies[i], myEnemies[i].GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length + 0.5f);
                    }
                }

                if (state == SpawnState.WAITING)
                {
                    if (Enemies.pause)
                    {
                        return;
                    }
                    // While WAITING, the countdown does not run; the next wave is counted down
                    // only after EnemyIsAlive reports that none are left.
                    if (!EnemyIsAlive())
                    {
                        WaveCompleted();
                        Debug.Log("Wave Completed");
                    }
                    else
                    {
                        return;
                    }
                }

                if (waveCountDown <= 0)
                {
                    if (state != SpawnState.SPAWNING)
                    {

                        // waves[nextWave] throws when the waves array is empty.
                        StartCoroutine(SpawnWave(waves[nextWave]));
                    }
                }
                else
                {
                    waveCountDown -= Time.deltaTime;
                }
            }
            Debug.Log(state);
        }



    }

    bool EnemyIsAlive()
    {
        // The tag search runs at most once per second, and between searches the method reports
        // enemies alive. A cleared wave is therefore noticed up to about a second late.
        searchCountDown -= Time.deltaTime;
        if (searchCountDown <= 0f)
        {
            searchCountDown = 1f;
            if (GameObject.FindGameObjectWithTag("Enemy") == null)
            {
                return false;
            }
        }

        return true;
    }
    // When thw wave on progress end
    void WaveCompleted()
    {
        Debug.Log("Wave Completed!");
        state = SpawnState.COUNTING;
        waveCountDown = timeBetweenWaves;

        // With three waves, the index after 2 wraps to 0.
        if (nextWave + 1 > waves.Length - 1)
        {
            nextWave = 0;
        }
        else
        {
            nextWave++;
        }
    }

    IEnumerator SpawnWave(Wave _wave)
    {
        // If the game is over or paused when the coroutine starts, the state stays COUNTING with
        // the countdown spent, so Update tries again on the next unpaused frame.
        if (!Enemies.gameOver && !Enemies.pause)
        {
            // SPAWNING stops Update from starting a second coroutine while this one runs.
            state = SpawnState.SPAWNING;

            Debug.Log("Spwaning Wave" + _wave.name);

            // Each enemy takes 2 / rate seconds, half before and half after it spawns: rate 2 and
            // count 5 take 5 seconds. A rate of 0 makes the wait infinite. Once paused or over,
            // the remaining iterations pass without waiting or spawning.
            for (int i = 0; i < _wave.count; i++)
            {
                if (!Enemies.gameOver && !Enemies.pause)
                {
                    yield return new WaitForSeconds(1f / _wave.rate);
                    SpawnEnemy(_wave.enemy);
                    yield return new WaitForSeconds(1f / _wave.rate);

                }
            }
            state = SpawnState.WAITING;

            yield break;
        }
    }

    void SpawnEnemy(Transform _enemy)
    {
        if (!Enemies.gameOver && !Enemies.pause)
        {
            Instantiate(_enemy, this.transform.position, this.transform.rotation);
            audioSource.PlayOneShot(spawnSound, 0.7F);


            Debug.Log("SpawnEnemy: " + _enemy.name);
        }
    }
    [System.Serializable]
    public class Wave
    {
        public string name;
        public Transform enemy;
        public int count;
        public float rate;

    }

}
