/*
 * Controls one falling piece of junk, or a black hole, for a matching game. A piece waits queued
 * at the spawner, falls toward the planet after Release while steered by InputMovementScript, and
 * on its first collision lands, tells the spawner to drop it and ends the game if it landed
 * outside the atmosphere. Landed pieces collect same-textured neighbours in OnCollisionStay and
 * count the connected group recursively in FixedUpdate. A group of at least numTouchingForMatch
 * pieces is marked for deletion, scored and reported to the spawner, while black holes erase the
 * junk they hit.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class JunkScript : MonoBehaviour
{
    private Transform planet;

    private GameObject spawner;

    /// <summary>
    /// True while the piece falls under player control; LandOnPlanet clears it.
    /// </summary>
    private bool isActive;

    /// <summary>
    /// True while the piece is held at the spawner; Release clears it.
    /// </summary>
    private bool isQueued;

    /// <summary>
    /// Makes sure each piece sends only one SpawnJunk request.
    /// </summary>
    private bool nextQueued;

    private int textureType;

    /// <summary>
    /// Second texture type, swapped with textureType every altTextureTimerLength seconds while
    /// altTextureTimer is positive.
    /// </summary>
    private int altTexture;

    private float altTextureTimer;

    private float altTextureTimerLength;

    /// <summary>
    /// Marks this piece as visited during the current recursive count, so neighbours that touch
    /// each other in a cycle are counted once.
    /// </summary>
    private bool checkedForMatches;

    /// <summary>
    /// Same-textured junk in contact during this physics step; OnCollisionStay fills it and
    /// ResetMatchChecking empties it.
    /// </summary>
    private Array touchingMatches;

    private bool inAtmosphere;

    private bool deleteMe;

    private float speed;

    private int numBlackHoleDestroyed;

    private int points;

    public float spawnDistance;

    public int numTouchingForMatch;

    public bool isBlackHole;

    public JunkScript()
    {
        isActive = true;
        isQueued = true;
        textureType = 1;
        altTexture = -1;
        altTextureTimer = -1;
        altTextureTimerLength = 1f;
        touchingMatches = new Array();
        speed = 3f;
        spawnDistance = 6f;
        numTouchingForMatch = 4;
    }

    public virtual void Start()
    {
        planet = GameObject.FindWithTag("Planet").transform;
        spawner = GameObject.FindWithTag("Respawn");
        if (!isBlackHole)
        {
            // The integer overload of Range excludes the maximum, giving 0 to 3 (blue, red, green,
            // metal). Black holes use -1, which no regular piece has.
            textureType = UnityEngine.Random.Range(0, 4);
            SetupTexture();
        }
        else
            textureType = -1;
    }

    public virtual void SetupTexture()
    {
        Texture2D texture = null;
        if (textureType == 0)
            texture = (Texture2D)Resources.Load("Textures/blue", typeof(Texture2D));
        else if (textureType == 1)
            texture = (Texture2D)Resources.Load("Textures/red", typeof(Texture2D));
        else if (textureType == 2)
            texture = (Texture2D)Resources.Load("Textures/green", typeof(Texture2D));
        else
            texture = (Texture2D)Resources.Load("Textures/metal", typeof(Texture2D));
        renderer.material.mainTexture = texture;
    }

    public virtual void InitializeValues(object fallingSpeed, object minAltTexture,
        object altTextureTimerLength)
    {
        speed = RuntimeServices.UnboxSingle(fallingSpeed);
        this.altTextureTimerLength = RuntimeServices.UnboxSingle(altTextureTimerLength);
        // A negative minAltTexture can give a value below 0, which leaves altTextureTimer at -1 so
        // the piece never alternates. For example, -2 gives -2 to 3.
        altTexture = UnityEngine.Random.Range(RuntimeServices.UnboxInt32(minAltTexture), 4);
        if (altTexture >= 0 && !isBlackHole)
            altTextureTimer = this.altTextureTimerLength;
    }

    public virtual void Update()
    {
        if (isActive && !nextQueued)
        {
            float sqrDistance = (spawner.transform.position - transform.position).sqrMagnitude;
            // The squared distance is compared with spawnDistance directly, so the default of 6
            // triggers once the piece is about 2.45 units from the spawner.
            if (sqrDistance > spawnDistance)
            {
                nextQueued = true;
                spawner.SendMessage("SpawnJunk");
            }
        }
        if (altTextureTimer > 0)
        {
            altTextureTimer -= Time.deltaTime;
            if (altTextureTimer <= 0)
            {
                // Swapping the two types also changes which neighbours count as matches.
                altTextureTimer = altTextureTimerLength;
                int previousTexture = textureType;
                textureType = altTexture;
                altTexture = previousTexture;
                SetupTexture();
            }
        }
    }

    public virtual void FixedUpdate()
    {
        if (!isActive)
        {
            // Only landed pieces count. A group of 6 with a threshold of 4 scores 6×10 + 2×10 =
            // 80, which is then multiplied by the spawner's combo multiplier.
            int matchCount = CheckForMatches();
            if (matchCount >= numTouchingForMatch)
            {
                MakeMatchesDisappear();
                points = matchCount * 10;
                if (matchCount > numTouchingForMatch)
                    points += (matchCount - numTouchingForMatch) * 10;
                points *= ((JunkSpawnerScript)spawner.GetComponent(typeof(JunkSpawnerScript)))
                    .GetComboMultiplier();
                spawner.SendMessage("AwardPoints", points);
                spawner.SendMessage("AwardMatches", matchCount);
            }
            if (deleteMe)
            {
                if (isBlackHole)
                    spawner.SendMessage("PlayCrashSound");
                // Destroy takes effect at the end of the frame, so the transform and texture can
                // still be read for the popup below. The points set here, a match score or 1 from
                // a black hole, become its label.
                Destroy(gameObject);
                GameObject junkParticles = (GameObject)Instantiate(
                    Resources.Load("Prefabs/JunkParticles"),
                    transform.position,
                    transform.rotation);
                ((JunkParticlesScript)junkParticles.GetComponent(
                    typeof(JunkParticlesScript))).SetPoints(points);
                ((JunkParticlesScript)junkParticles.GetComponent(
                    typeof(JunkParticlesScript))).SetTexture(renderer.material.mainTexture);
            }
            // Clears the visited flag and the neighbour list every step, so the next count uses
            // fresh contacts.
            ResetMatchChecking();
        }
        if (isActive && !isQueued)
            ((InputMovementScript)GetComponent(typeof(InputMovementScript)))
                    .updateInputMovement();
        if (!isQueued)
        {
            // Velocity is reset toward the planet every step, and holding down or using two or
            // more touches triples it while the piece is still falling.
            Vector3 direction = (planet.position - transform.position).normalized * speed;
            rigidbody.velocity = direction;
            if (Input.GetKey("down") || Input.touchCount > 1)
                if (isActive)
                    rigidbody.velocity = rigidbody.velocity * 3;
        }
        else
        {
            // Queued pieces are pinned to the spawner's position and rotation.
            transform.position = spawner.transform.position;
            transform.rotation = spawner.transform.rotation;
        }
    }

    public virtual void OnTriggerEnter(Collider collision)
    {
        if (!inAtmosphere && collision.gameObject.tag == "Atmosphere")
            inAtmosphere = true;
    }

    public virtual void OnCollisionEnter(Collision collision)
    {
        // LandOnPlanet clears isActive, so only the first collision lands the piece.
        if (isActive)
            LandOnPlanet();
        if (isBlackHole)
            if (collision.gameObject.tag == "Planet")
                deleteMe = true;
            else if (collision.gameObject.tag == "Junk")
            {
                collision.gameObject.SendMessage("BlackHoleDelete");
                numBlackHoleDestroyed++;
                // A black hole deletes itself on its sixth junk hit, or on reaching the planet.
                if (numBlackHoleDestroyed > 5)
                    deleteMe = true;
            }
    }

    public virtual void OnCollisionStay(Collision collision)
    {
        if (collision.gameObject.tag == "Junk" && 
            ((JunkScript)collision.gameObject.GetComponent(typeof(JunkScript)))
                .GetTextureType() == textureType)
            touchingMatches.Push(collision.gameObject);
    }

    public virtual int GetTextureType()
    {
        return textureType;
    }

    public virtual void DeleteMe()
    {
        deleteMe = true;
    }

    public virtual void BlackHoleDelete()
    {
        deleteMe = true;
        // Setting points to 1 makes the popup show 1.
        points = 1;
        spawner.SendMessage("AwardBlackHolePoint");
    }

    public virtual void Release()
    {
        isQueued = false;
    }

    public virtual void LandOnPlanet()
    {
        if (isBlackHole)
            speed = 10f;
        else
        {
            speed = 2f;
            // Landing without having entered the Atmosphere trigger ends the game.
            if (!inAtmosphere)
                spawner.SendMessage("GameOver");
        }
        isActive = false;
        // Setting the timer to -1 stops the texture alternation, so the landed piece keeps its
        // type.
        altTextureTimer = -1;
        spawner.SendMessage("DropJunk");
    }

    public virtual int CheckForMatches()
    {
        if (checkedForMatches || touchingMatches.length == 0)
            return 0;
        // The count is this piece plus each neighbour's recursive count, and pieces already
        // visited return 0. If any neighbour's lookup throws, the whole count becomes 0 and no
        // match is scored this step.
        int count = 1;
        checkedForMatches = true;
        foreach (GameObject match in touchingMatches)
        {
            try
            {
                count += ((JunkScript)match.GetComponent(typeof(JunkScript)))
                    .CheckForMatches();
            }
            catch (Exception)
            {
                return 0;
            }
        }
        return count;
    }

    public virtual void MakeMatchesDisappear()
    {
        // The deleteMe check stops the recursion, so each piece in the group is visited only once.
        if (!deleteMe)
        {
            deleteMe = true;
            foreach (GameObject match in touchingMatches)
            {
                ((JunkScript)match.GetComponent(typeof(JunkScript)))
                    .MakeMatchesDisappear();
            }
        }
    }

    public virtual void ResetMatchChecking()
    {
        checkedForMatches = false;
        touchingMatches = new Array();
    }
}
