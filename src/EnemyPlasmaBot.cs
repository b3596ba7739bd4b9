/*
 * Drives a plasma-firing robot enemy. Awake builds its effects, shadow, three-bullet pool and
 * waypoint list. Init links it to the game controller and precomputes rings of offsets around the
 * player, and Activate switches it on. Each Update zeroes rigidbody motion and picks a behaviour.
 * It then runs shooting, waiting or path following, then animation and audio, and finally copies
 * current values into the fields ending in 0 so the next frame can detect transitions. While
 * shooting it fires lead-aimed bullets from a valid spot, replans a grid path about once a second,
 * and backs away to a nearby ring point when the player is too close.
 */
using UnityEngine;
public class EnemyPlasmaBot : Enemy
{
    /// <summary>
    /// Seconds between shots once the bot holds a valid firing position; the first shot after
    /// gaining one comes after 0.1 seconds instead (see ShootPlayer).
    /// </summary>
    const float timeBeforeShoot = 2f;

    Vector3 lastPlayerPosition = Vector3.zero;
    /// <summary>
    /// Accumulates at seekPlayerTime per second in ShootPlayer; reaching 1 triggers a path replan,
    /// so with a rate of 1 the bot replans about once a second unless a transition forces the timer
    /// straight to 1.
    /// </summary>
    float seekPlayerTimer = 0f;
    float seekPlayerTime = 1f;
    ParticleEmitter trackingShockwave;
    public Material materialGreen;
    Material originalMaterial;

    Renderer renderObject;
    Renderer electricMesh;
    ParticleRenderer electricParticles;

    /// <summary>
    /// Ring of points 2 units from the player, filled in Init and sampled by GetOffsetPosition in
    /// shuffled order.
    /// </summary>
    Vector3[] offsetPositions = null;

    /// <summary>
    /// Shuffled permutation of 0..23 giving the order in which ring points are tried; currentOffset
    /// walks through it and keeps its place between calls.
    /// </summary>
    int[] randomOffsetOrder;

    int currentOffset = 0;
    Vector3 offsetPosition;

    PlasmaBullet[] plasmaBullets;
    /// <summary>
    /// Next pool slot to fire; advances round-robin over the three bullets whether or not
    /// activation succeeds.
    /// </summary>
    int plasmaBulletArrayPos = 0;

    float timerBeforeShoot = 0f;

    Transform shootPosition;
    /// <summary>
    /// Set to 1.5 by ForceFindPath; while positive, ShootPlayer treats the position as invalid, so
    /// the bot keeps moving and does not fire.
    /// </summary>
    float forceMovementTimer = 0f;

    FXTransformUV[] tracks;

    private void Awake()
    {
        // Named child nodes are looked up by exact path below, so renaming a child in the prefab
        // breaks these lookups.
        timeTracksPlayer = 0.1f;
        mySpeed = 0.84f;
        myTurnSpeed = 3f; 
        if (myShadow == null)
        {
            GameObject o = Instantiate(Resources.Load("EnemyMobileShadow"), transform.position, transform.rotation) as GameObject;
            myShadow = o.GetComponent<PlayerShadow>();
            myShadow.myParent = transform;
            myShadow.SetState(false); 
        }

        GameObject o2 = Instantiate(Resources.Load("ExplosionGroup"), transform.position, transform.rotation) as GameObject;
        explosionGroup = o2.GetComponent<FXTrigger>();

        myAnimationNode = transform.FindChild("EnemyPlasmaBot").GetComponent<Animation>();

        renderObject = myAnimationNode.transform.FindChild("EnemyPlasmaBotRoot").FindChild("EnemyPlasmaBot").renderer;
        trackingShockwave = renderObject.transform.FindChild("EnemyHunterShockwave").GetComponent<ParticleEmitter>();
        originalMaterial = renderObject.material;

        electricMesh = renderObject.transform.FindChild("EnemySeekerElectric").renderer;
        electricParticles = electricMesh.GetComponentInChildren<ParticleRenderer>();

        gridAABB = new Int2[] { new Int2(-1, -1), new Int2(-1, -1) };
        animationState = EnemyAnimationState.MOVE;
        animationState0 = EnemyAnimationState.NULL;

        directionNode = transform;
        lookDirectionNode = transform;

        seekPlayerTimer = 0f;
        seekPlayerTime = 1f;

        // The array gets one extra slot holding a copy of the first waypoint, so a patrol that
        // walks indices in order comes back to its start before wrapping.
        LostWaypoint[] lostPos = (LostWaypoint[])FindObjectsOfType(typeof(LostWaypoint));
        lostWaypoints = new Vector3[lostPos.Length + 1];
        for (int i = 0; i < lostPos.Length; i++)
        {
            lostWaypoints[i] = lostPos[i].transform.position;
        }

        lostWaypoints[lostWaypoints.Length - 1] = lostWaypoints[0];

        // An empty list defaults to layer 1. Each entry sets one bit, e.g. {1, 3} gives
        // (1<<1)|(1<<3) = 10.
        if (publicfilterFlags.Length == 0)
            publicfilterFlags = new int[1] { 1 };

        for (int i = 0; i < publicfilterFlags.Length; i++)
        {
            this.filterFlags |= (1 << publicfilterFlags[i]);
        }

        GameObject o3 = Instantiate(Resources.Load("FrostExplode")) as GameObject;
        frozenExplosion = o3.GetComponent<FXTrigger>();

        GameObject freezeShadow = Instantiate(Resources.Load("PlayerBallFreezeShadow"), transform.position, Quaternion.Euler(0, 0, 0)) as GameObject;
        myFreezeShadow = freezeShadow.GetComponent<BallFrostShadow>();
        myFreezeShadow.myParent = transform;
        myFreezeShadow.SetState(false);
        freezeFloppers = GetComponentsInChildren<FXMaterialFlopper>();

        // Fixed pool of three bullets, created inactive and reused in turn by FirePlasmaBullet.
        int maxBullets = 3;
        plasmaBullets = new PlasmaBullet[maxBullets];
        for (int i = 0; i < maxBullets; i++)
        {
            GameObject p2 = Instantiate(Resources.Load("PlasmaBulletBot")) as GameObject;
            plasmaBullets[i] = p2.GetComponent<PlasmaBullet>();
            plasmaBullets[i].Init(EnemyType.Plasma);
            plasmaBullets[i].SetState(false);
            plasmaBullets[i].mySpeed = 1.4f;
        }

        // UpdateAnimation and SetFrozenMaterials index tracks[0] and tracks[1], so the prefab
        // needs at least two FXTransformUV children.
        tracks = GetComponentsInChildren<FXTransformUV>();

        shootPosition = transform.FindChild("EnemyPlasmaBotShootPosition");

        timeleft = updateInterval;
        currentFps = 30f;
    }

    /// <summary>
    /// Must run after Awake and before Activate, because it fetches the player, path grid and
    /// mission manager that ShootPlayer and the path code use every frame.
    /// </summary>
    public override void Init()
    { 
        if (myShadow == null)
        {
            GameObject o = Instantiate(Resources.Load("EnemyMobileShadow"), transform.position, transform.rotation) as GameObject;
            myShadow = o.GetComponent<PlayerShadow>();
            myShadow.myParent = transform;
        }

        gameControl = Camera.main.GetComponent<GameControl>();
        audioControl = gameControl.GetAudioControl();
        missionManager = gameControl.missionManager;
        thePlayer = gameControl.thePlayer;
        pathGrid = gameControl.pathGrid;

        forceTrackPlayerTime = 0;
        forceTrackBallTime = 0;
        currentBehviour = EnemyBehaviour.TRACKPLAYER;

        offsetPositions = missionManager.CreateVectorCircle(25, 2f);
        // With closeDistance at 4 the retreat ring has radius 4/2 + 0.5 = 2.5 units, wider than
        // the roughly 1.94-unit close threshold, so retreat targets lie outside the zone that
        // triggers retreating.
        closeOffsetPositions = missionManager.CreateVectorCircle(25, closeDistance / 2f + 0.5f);
        int[] offsetIndices = new int[24];

        for (int i = 0; i < offsetIndices.Length; i++)
        {
            offsetIndices[i] = i;
        }

        // Only the first 24 ring indices are shuffled; GetOffsetPosition draws candidates through
        // this order.
        int[] shuffledIndices = GenerateRandomQueue(offsetIndices);
        randomOffsetOrder = new int[24];
        shuffledIndices.CopyTo(randomOffsetOrder, 0);
    }

    public override void Activate()
    { 
        myCurrentWaypointNode = startWaypointNode;

        myPath = new PathData();
        Vector3 groundedPosition = transform.position;
        // The walking code flattens every target to this height, so the bot moves on the plane y =
        // 0.01.
        groundPosition = 0.01f;
        groundedPosition.y = groundPosition;

        isActive = true;
        isDead = false;
        myShadow.SetState(true);
    }

    Vector3[] closeOffsetPositions;
    /// <summary>
    /// Chooses a retreat point on the close ring on the far side of the bot from the player. It
    /// stores the point in offsetPosition and returns true, or returns false if every probed point
    /// is blocked.
    /// </summary>
    bool GetClosePosition()
    {
        // Vector3.Angle gives 0 to 180 degrees with no sign, so the z comparison below splits the
        // two halves of the circle. Each 15 degrees is one ring step.
        float ang = Vector3.Angle(Vector3.left, thePlayer.transform.position - transform.position);
        int offSetIndex = 0;
        if (ang != 0f)
        {
            if (thePlayer.transform.position.z < transform.position.z)
            {
                // Player behind the bot in z: index = angle/15, e.g. 45 degrees gives index 3.
                offSetIndex = Mathf.RoundToInt(ang / 15f);
            }
            else
            {
                // Player ahead in z: the index mirrors into the upper half, e.g. 45 degrees gives
                // 12 + (12 - 3) = 21. A 0-degree result of 24 wraps to 0.
                offSetIndex = 12 + (12 - Mathf.RoundToInt(ang / 15f));
                if (offSetIndex == 24) offSetIndex = 0;
            }

        }
        offsetPosition = thePlayer.transform.position + closeOffsetPositions[offSetIndex];

        // A direct clear capsule path from the bot to the preferred point accepts it at once.
        if (!CheckPositionForObstacles(offsetPosition)) return true;


        bool isPositive = true;
        int index1 = offSetIndex + 1;
        if (index1 == closeOffsetPositions.Length) index1 = 0;

        int index2 = offSetIndex - 1;
        Vector3 tempOffsetPosition = offsetPosition;
        if (index2 == -1) index2 = closeOffsetPositions.Length - 1;

        // Probes alternately one step clockwise and one step anticlockwise from the preferred
        // index, wrapping at both ends. Twelve iterations give six probes per side.
        for (int i = 0; i < 12; i++)
        {
            if (isPositive)
            {
                tempOffsetPosition = thePlayer.transform.position + closeOffsetPositions[index1];
                if (CheckPositionForObstacles(tempOffsetPosition))
                {
                    index1++;
                    if (index1 == closeOffsetPositions.Length) index1 = 0;
                }
                else
                {
                    offsetPosition = tempOffsetPosition;
                    return true;
                }
            }
            else
            {
                tempOffsetPosition = thePlayer.transform.position + closeOffsetPositions[index2];
                if (CheckPositionForObstacles(tempOffsetPosition))
                {
                    index2--;
                    if (index2 == -1) index2 = closeOffsetPositions.Length - 1;
                }
                else
                {
                    offsetPosition = tempOffsetPosition;
                    return true;
                }
            }
            isPositive = !isPositive;
        }

        return false;
    }

    /// <summary>
    /// Returns true when a 0.1-radius capsule from the bot to the point touches a collider on layer
    /// 9 or 22, so true means the way is blocked.
    /// </summary>
    bool CheckPositionForObstacles(Vector3 position)
    {
        int finalLayerMask = (1 << 9) + (1 << 22);
        if (Physics.CheckCapsule(transform.position, position, 0.1f, finalLayerMask))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Picks a spot on the 2-unit ring around the player. The spot must see the player with nothing
    /// on layers 9 or 22 between them, and a line dropped from 5 units above it must hit nothing on
    /// layer 24.
    /// </summary>
    void GetOffsetPosition()
    {
        if (thePlayer == null) return;

        // Debug crosses and lines are only drawn in the editor scene view and do not affect the
        // chosen point.
        for (int i = 0; i < offsetPositions.Length; i++)
        {
            DrawCross(thePlayer.transform.position + offsetPositions[i], Color.blue);
        }

        // Tries at most offsetPositions.Length candidates. If none pass, offsetPosition keeps the
        // last one tried, so a target is always produced.
        for (int i = 0; i < offsetPositions.Length; i++)
        {
            // randomOffsetOrder holds only 24 entries, which is one fewer than offsetPositions.
            // currentOffset therefore wraps at randomOffsetOrder.Length.
            offsetPosition = offsetPositions[randomOffsetOrder[currentOffset]] + thePlayer.transform.position;

            bool allok = true;
            int finalLayerMask = (1 << 9) + (1 << 22);
            
            if (Physics.Linecast(thePlayer.transform.position, offsetPosition,  finalLayerMask))
            {
                allok = false;
            }

            finalLayerMask = (1 << 24);
           if (Physics.Linecast(offsetPosition + new Vector3(0, 5, 0), offsetPosition, finalLayerMask))
            {
                allok = false;
            }

            if (allok)
            {
                // currentOffset is not advanced on success, so the next call tests this same
                // accepted point first.
                break;
            }

            currentOffset++;
            if (currentOffset >= randomOffsetOrder.Length)
            {
                currentOffset = 0;
            }
        }

        // The target is placed at the player's ground height rather than the bot's.
        offsetPosition.y = thePlayer.groundPosition;

        DrawCross(offsetPosition, Color.red);
        Debug.DrawLine(offsetPosition, thePlayer.transform.position, Color.white);
    }

    void Update()
    {
        // Velocity is cleared before the dead and inactive checks, so physics never carries the
        // bot even when it is not updating.
        rigidbody.velocity = Vector3.zero;
        rigidbody.angularVelocity = Vector3.zero;

        if (isDead) return;

        if (!isActive) return;

        if (isFrozen)
        {
            UpdateFrozen();
            return;
        }

        // UpdateBehaviour reads currentBehaviour0 from the previous frame, so it must run before
        // the bookkeeping at the end of Update.
        CheckPlayerVisibility();
        UpdateBehaviour();

        if (currentBehviour == EnemyBehaviour.SHOOTPLAYER)
        {
            ShootPlayer();
        }   
        if (currentBehviour == EnemyBehaviour.WAIT)
        {
            Wait();
        }
        if (currentBehviour == EnemyBehaviour.FOLLOWPATH)
        {
            FollowPath();
        }

        UpdateAnimation();
        UpdateAudio();

        // From here on the values ending in 0 hold this frame's state. UpdateAnimation,
        // UpdateAudio and ShootPlayer compare against them next frame to spot transitions.
        currentBehaviour0 = currentBehviour;
        position0 = transform.position;
        animationState0 = animationState;
        isInValidPosition0 = isInValidPosition;
        pathGrid.DrawPath(myPath.goalPath);
        isCloseToPlayer0 = isCloseToPlayer;
    }

    float Square(float number)
    {
        return number * number;
    }

    /// <summary>
    /// Leads the target on the ground plane. arrowDirection is the player's last-frame displacement
    /// reversed, and distanceBullet is 1.5 units per second converted to a per-frame step. It
    /// solves |P - S + t*a|^2 = (t*s)^2 for t, which expands to (|a|^2 - s^2)t^2 + 2(a.(P-S))t +
    /// |P-S|^2 = 0. It returns the player position when there is no real root or when the lead
    /// point is more than 70 degrees off the bot's forward.
    /// </summary>
    Vector3 CalculatePlayerPosition()
    {
        SetCurrentFPS(); 
        Vector3 arrowDirection;
        arrowDirection = thePlayer.position0 - thePlayer.transform.position;

        float distanceBullet = 1.5f / currentFps; 
        float factor = Square(arrowDirection.x) + Square(arrowDirection.z) - Square(distanceBullet);

        float bFactor = 2f * (arrowDirection.x * (thePlayer.transform.position.x - shootPosition.position.x) + arrowDirection.z * (thePlayer.transform.position.z - shootPosition.position.z));

        float cFactor = Square(thePlayer.transform.position.x - shootPosition.position.x) + Square(thePlayer.transform.position.z - shootPosition.position.z);

        float quadraticFactor = Square(bFactor) - 4f * factor * cFactor;

        if (quadraticFactor < 0) return thePlayer.transform.position;

        float solution1 = (-bFactor + Mathf.Sqrt(quadraticFactor)) / (2f * factor);
        float solution2 = (-bFactor - Mathf.Sqrt(quadraticFactor)) / (2f * factor);

        // quadraticFactor is reused here to hold the smaller root, which scales the displacement
        // into the lead offset.
        if (solution1 < solution2)
        {
            quadraticFactor = solution1;
        }
        else
        {
            quadraticFactor = solution2;
        }

        arrowDirection.x *= quadraticFactor;
        arrowDirection.z *= quadraticFactor;

        if (Vector3.Angle(transform.forward, (thePlayer.transform.position + arrowDirection) - shootPosition.position) > 70f)
        {
            return thePlayer.transform.position;
        }

        return thePlayer.transform.position + arrowDirection;
    }
     
    internal override void UpdateAnimation()
    {
        // Later checks override earlier ones, so the priority is a forced animation, then WAIT's
        // scan, then backing away, then the default move.
        animationState = EnemyAnimationState.MOVE;

        if (isCloseToPlayer && canSeePlayer)
        {
            animationState = EnemyAnimationState.MOVEBACK;
        }
       
        if (currentBehviour == EnemyBehaviour.WAIT)
        {
            animationState = EnemyAnimationState.SCAN;
        }

        if (forcedAnimationTime > 0)
        {
            forcedAnimationTime -= Time.deltaTime;
            animationState = forcedAnimation;
        }

        // Clips start only when the state changes, so a looping clip is not restarted every frame.
        if (animationState != animationState0)
        {
            if (animationState == EnemyAnimationState.MOVE)
            {
                myAnimationNode.CrossFade("PlasmaBotMove", 0.6f);
            }
            if (animationState == EnemyAnimationState.ATTACK)
            {
                myAnimationNode.Play("PlasmaBotAttack");
            }
            if (animationState == EnemyAnimationState.SCAN)
            {
                myAnimationNode.CrossFade("PlasmaBotWait", 0.6f);
            }
            if (animationState == EnemyAnimationState.SHOOT)
            {
                myAnimationNode.Play("PlasmaBotShoot");
            }
            
            if (animationState == EnemyAnimationState.MOVEBACK)
            {
                myAnimationNode.CrossFade("PlasmaBotMoveBack", 0.6f);
            }
        }

        // Leaving SHOOTPLAYER turns the shockwave off and swaps in materialGreen. Entering it
        // restores the original material and emission.
        if (currentBehviour != EnemyBehaviour.SHOOTPLAYER && currentBehaviour0 == EnemyBehaviour.SHOOTPLAYER)
        {
            trackingShockwave.emit = false;
            renderObject.material = materialGreen;
        }
        if (currentBehviour == EnemyBehaviour.SHOOTPLAYER && currentBehaviour0 != EnemyBehaviour.SHOOTPLAYER)
        {
            trackingShockwave.emit = true;
            renderObject.material = originalMaterial;
        }  
      
        // position0 still holds last frame's position here because Update overwrites it only after
        // this call. The track effects run only while the bot actually moved.
        if ((transform.position - position0).sqrMagnitude == 0)
        {
            tracks[0].Activate(false);
            tracks[1].Activate(false);
        }
        else
        {  
            tracks[0].Activate(true);
            tracks[1].Activate(true);
        }

    }

    float updateInterval = 0.5f;

    float closeDistance = 4f;
    /// <summary>
    /// Compared with a squared distance, so the bot counts as close within about 1.94 units.
    /// </summary>
    float closeDistanceAction = 3.75f;

    protected override void ShootPlayer()
    {
        // With the player dead the path and timers are cleared and nothing else runs this frame.
        if (thePlayer.isDead)
        {
            shootPlayerTimer = 0f;
            myPath.ResetMe();
            pathPosition = 0;
            return;
        }

        isInValidPosition = true;
        // Squared distance: beyond 35, about 5.9 units, the bot is out of firing range.
        float disPos = (thePlayer.transform.position - transform.position).sqrMagnitude;
        if (disPos > 35f)
        {
            isInValidPosition = false;
        }

        isCloseToPlayer = false;
        if (disPos < closeDistanceAction)
        {
            isCloseToPlayer = true; 
        }
         

        canSeePlayer = true;
        if (CheckPositionForObstacles(thePlayer.transform.position))
        {
            isInValidPosition = false;
            canSeePlayer = false;
        }

        if (thePlayer.wasInManholeTimer > 0)
        {
            isInValidPosition = false;
            canSeePlayer = false;
        }

        if (forceMovementTimer > 0)
        {
            forceMovementTimer -= Time.deltaTime;
            isInValidPosition = false;
        }

        // While the position is invalid the timer is held at 0.1, so the first shot fires 0.1
        // seconds after a valid spot is reached and then every timeBeforeShoot seconds.
        if (!isInValidPosition)
        {
            timerBeforeShoot = 0.1f;
        }
        else
        {
            timerBeforeShoot -= Time.deltaTime;
            if (timerBeforeShoot <= 0)
            {
                timerBeforeShoot = timeBeforeShoot;
                FirePlasmaBullet();
            }
        }  

        CheckPathForEnemy();

        // Losing a valid position or just coming too close forces seekPlayerTimer to 1, so the
        // replan below happens this same frame instead of waiting up to a second.
        if (!isInValidPosition && isInValidPosition0)
        {
            seekPlayerTimer = 1f;
        }
        if (isCloseToPlayer && !isCloseToPlayer0)
        {
            seekPlayerTimer = 1f;
        }

        seekPlayerTimer += Time.deltaTime * seekPlayerTime;

        // A replan resets the timer to 0. The empty-path branch below tests for exactly 0 to know
        // a replan ran this frame.
        if (seekPlayerTimer >= 1f)
        {
            seekPlayerTimer = 0f;
            isRunningBackwards = false;

            if (!isInValidPosition)
            {
                GetOffsetPosition();
                pathGrid.FindPath(ref myPath, transform.position, offsetPosition, filterFlags, false);
                // The path is consumed from the end: pathPosition starts at Length - 2, skipping
                // the final entry, and counts down toward index 0. A path of one entry or none is
                // discarded.
                if (myPath.goalPath.Length > 1)
                {
                    pathPosition = myPath.goalPath.Length - 2;
                }
                else
                {
                    myPath.ResetMe();
                    pathPosition = 0;
                }
            }
            else if (isCloseToPlayer && canSeePlayer)
            {
                if (GetClosePosition())
                { 
                    isRunningBackwards = true;
                    pathGrid.FindPath(ref myPath, transform.position, offsetPosition, filterFlags, false);
                    if (myPath.goalPath.Length > 1)
                    {
                        pathPosition = myPath.goalPath.Length - 2;
                    }
                    else
                    {
                        myPath.ResetMe();
                        pathPosition = 0;
                    }
                } 
            }
        }

        // No path after a fresh replan makes the bot try the current lost waypoint. It walks there
        // only if a capsule from that waypoint to the player is clear; otherwise, or if no path is
        // found, it moves on to the next waypoint, wrapping at the array end. Without a fresh
        // replan it just turns toward a visible player.
        if (myPath.goalPath.Length == 0)
        {
            if (seekPlayerTimer == 0)
            {
                int finalLayerMasky = (1 << 9) + (1 << 22);
                
                if (!Physics.CheckCapsule(lostWaypoints[lostWaypointPosition], thePlayer.transform.position , 0.1f, finalLayerMasky))
                {
                    pathGrid.FindPath(ref myPath, transform.position, lostWaypoints[lostWaypointPosition], filterFlags, false);
                    if (myPath.goalPath.Length > 1)
                    {
                        pathPosition = myPath.goalPath.Length - 2;
                    }
                    else
                    {
                        myPath.ResetMe();
                        pathPosition = 0;
                        lostWaypointPosition++;
                        if (lostWaypointPosition == lostWaypoints.Length)
                        {
                            lostWaypointPosition = 0;
                        }
                        return;
                    }
                }
                else
                {
                    lostWaypointPosition++;
                    if (lostWaypointPosition == lostWaypoints.Length)
                    {
                        lostWaypointPosition = 0;
                    }
                    return;
                }

            }
            else
            {
                if (canSeePlayer)
                {
                    Vector3 walkingForward = thePlayer.transform.position - transform.position;
                    walkingForward.y = 0;
                    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(walkingForward), Time.deltaTime * myTurnSpeed);
                }
                return;
            }
        }

        // The bot walks only when it needs a new spot or is backing off. In a valid spot at normal
        // range it stands still and turns toward the player.
        if ((!isInValidPosition) || isCloseToPlayer)
        {

            Vector3 positionTarget4 = myPath.goalPath[pathPosition];
            positionTarget4.y = groundPosition;
            Vector3 position1 = transform.position;
            position1.y = groundPosition;
            Vector3 walkingForward = positionTarget4 - position1;

            // The step is a fixed mySpeed per second along the flattened direction, e.g. 0.84 *
            // 0.02 s = 0.0168 units in a 50 fps frame.
            walkingForward.Normalize();
            walkingForward *= mySpeed * Time.deltaTime;
            transform.position = position1 + walkingForward;

            if (isRunningBackwards == false)
            {
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(walkingForward), Time.deltaTime * myTurnSpeed);
            }
            else
            {
                Quaternion t = Quaternion.LookRotation(walkingForward);
                // Backing away turns the heading 180 degrees so the bot's front stays toward the
                // player while it moves off.
                t *= Quaternion.Euler(0, 180f, 0);
                transform.rotation = Quaternion.Slerp(transform.rotation, t, Time.deltaTime * myTurnSpeed);
            }

            // Within about 0.22 units (squared 0.05) the node counts as reached. Passing index 0
            // clears the path and forces an immediate replan.
            if ((transform.position - positionTarget4).sqrMagnitude < 0.05f)
            {
                pathPosition--;
                if (pathPosition < 0)
                {
                    myPath.ResetMe();
                    pathPosition = 0;
                    seekPlayerTimer = 1f;
                }
            }
        }
        else
        {
            Vector3 playerAlign = thePlayer.transform.position - transform.position;
            playerAlign.y = 0;
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(playerAlign), Time.deltaTime * myTurnSpeed);
        }
    }

    void FirePlasmaBullet()
    {
        Vector3 p = CalculatePlayerPosition();
        // The slot index advances even if Activate fails. A refused shot does not retry the same
        // bullet, and it plays no shoot animation.
        bool isOk = plasmaBullets[plasmaBulletArrayPos].Activate((p - shootPosition.position).normalized, shootPosition.position);
        plasmaBulletArrayPos++;
        if (plasmaBulletArrayPos == plasmaBullets.Length)
        {
            plasmaBulletArrayPos = 0;
        }

        if (!isOk)
        {
            return;
        }

        forcedAnimation = EnemyAnimationState.SHOOT;
        // About two thirds of a second of forced SHOOT animation, counted down in UpdateAnimation.
        forcedAnimationTime = 0.66667f;
    }

    internal override void ForceFindPath()
    {
        forcePathFind = true;

        if (myPath == null)
        {
            return;
        }

        // If the current path crossed any of this bot's filter bits while it is inside a
        // kill-shape volume, it keeps moving for 1.5 seconds instead of settling to shoot.
        if ((myPath.filterFlagsCrossed & filterFlags) != 0 && inKillShapeVolume)
        {
            forceMovementTimer = 1.5f;
        }
    }

    protected override void UpdateBehaviour()
    {
        // SHOOTPLAYER is the default. A player that is dead, inactive, in a manhole or cloaked
        // switches the bot to FOLLOWPATH, and a positive waitTime overrides both.
        currentBehviour = EnemyBehaviour.SHOOTPLAYER;
        
        if (thePlayer.isDead || !thePlayer.isActive || thePlayer.isInManhole || thePlayer.isCloaked)
        {
            currentBehviour = EnemyBehaviour.FOLLOWPATH;
        }

        if (waitTime > 0)
        {
            currentBehviour = EnemyBehaviour.WAIT;
        }

        // Dropping straight out of SHOOTPLAYER becomes a 1.5-second WAIT with the path cleared,
        // which UpdateAnimation shows as the scan clip.
        if (currentBehviour == EnemyBehaviour.FOLLOWPATH && currentBehaviour0 == EnemyBehaviour.SHOOTPLAYER)
        {
            waitTime = 1.5f;
            currentBehviour = EnemyBehaviour.WAIT;
            myPath.ResetMe();
        }
    }
 
    internal override void SetState(bool on)
    {
        // Toggles every child renderer and collider, including the effect meshes, so hiding the
        // bot also removes it from collision.
        Renderer[] renderers = this.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].enabled = on;
        }

        Collider[] colliders = this.GetComponentsInChildren<Collider>();
        for (int i = 0; i < colliders.Length; i++)
        {
            colliders[i].enabled = on;
        }

        if (myLineOfSight != null)
        {
            myLineOfSight.opacity = 0f; 			
            myLineOfSight.FadeOn();
            myLineOfSight.SetState(on);
        }
    }
    internal override void ActivateRender()
    {
        Renderer[] renderers = this.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].enabled = true;
        }

        myShadow.SetState(true);
        
        // A cloaked player leaves the bot in its non-shooting look, with the green material and no
        // shockwave, matching UpdateAnimation's exit from SHOOTPLAYER.
        if (thePlayer.isCloaked)
        {
            trackingShockwave.emit = false;
            renderObject.material = materialGreen; 
        } 
    }

    internal override void SetupLineOfSightToFade()
    {
    }

    internal override void FadeInLineOfSight()
    {

    } 

    protected override void SetFrozenMaterials(bool on)
    {
        // Both branches stop the track effects; UpdateAnimation turns them back on once the bot
        // moves again.
        trackBallTimer = 0f;
        tracks[0].Activate(false);
        tracks[1].Activate(false);
        if (on)
        {
            myAnimationNode.Stop();
            myFreezeShadow.SetState(true);
            foreach (FXMaterialFlopper flopper in freezeFloppers)
            {
                flopper.SetState(true);
            }

            electricMesh.enabled = false;
            electricParticles.enabled = false;
            trackingShockwave.emit = false; 
        }
        else
        {
            myAnimationNode.Play();
            myFreezeShadow.SetState(false);
            foreach (FXMaterialFlopper flopper in freezeFloppers)
            {
                flopper.SetState(false);
            }

            electricMesh.enabled = true;
            electricParticles.enabled = true;
            trackingShockwave.emit = true; 
        }
    }

    /// <summary>
    /// Fisher-Yates shuffle on a copy, so the input array is left unchanged. Each step n swaps
    /// element n with a random index from 0 to n inclusive, e.g. for {0,1,2} with n = 2 and k = 0
    /// the copy becomes {2,1,0}.
    /// </summary>
    int[] GenerateRandomQueue(int[] sourceListMaster)
    {
        int[] sourceList = new int[sourceListMaster.Length];
        sourceListMaster.CopyTo(sourceList, 0);
        for (int n = sourceList.Length - 1; n > 0; --n)
        {
            int k = UnityEngine.Random.Range(0, n + 1);
            var temp = sourceList[n];
            sourceList[n] = sourceList[k];
            sourceList[k] = temp;
        }
        return sourceList;
    }


    bool isInValidPosition = false;
    bool isInValidPosition0 = false;
    float deleteThisTime = 0f;
    Vector3 deleteThisVector;

    float accum = 0; 
    int frames = 0;  
    float timeleft; 
    float currentFps;

    bool isCloseToPlayer;
    bool isCloseToPlayer0;
    bool isRunningBackwards;

    /// <summary>
    /// Averages timeScale / deltaTime over windows of updateInterval (0.5 s) and publishes the
    /// result at the end of each window. For example, about 15 frames at 1/30 s each with timeScale
    /// 1 give 30. It is sampled only when a shot is aimed, so windows count only those frames.
    /// </summary>
    void SetCurrentFPS()
    {
        timeleft -= Time.deltaTime;
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        if (timeleft <= 0.0)
        {
            currentFps = accum / frames;

            timeleft = updateInterval;
            accum = 0f;
            frames = 0;
        }
    }

    protected override void UpdateAudio()
    {
        // A move sound plays at a random 5 to 10 second interval with slightly varied pitch.
        audioMoveTimer -= Time.deltaTime;
        if (audioMoveTimer <= 0)
        {
            audioMoveTimer = 5f + UnityEngine.Random.Range(0f, 5f);
            audioControl.PlaySound(AudioAsset.robotMove, 0.4f, UnityEngine.Random.Range(0.8f, 1f), -1);
        }

        // While shooting, an alert sound repeats every 1 to 6 seconds.
        if (currentBehviour == EnemyBehaviour.SHOOTPLAYER)
        {
            audioAlertTimer -= Time.deltaTime;
            if (audioAlertTimer <= 0)
            {
                audioAlertTimer = 1f + UnityEngine.Random.Range(0f, 5f);

                audioControl.PlaySound(AudioAsset.robotRotate, 0.3f, 1f, -1);
            }
        }


        // A single lost-player sound marks the frame the bot leaves SHOOTPLAYER, using the same
        // transition test as UpdateAnimation.
        if (currentBehviour != EnemyBehaviour.SHOOTPLAYER && currentBehaviour0 == EnemyBehaviour.SHOOTPLAYER)
        {
            audioControl.PlaySound(AudioAsset.robotLostPlayer, 0.15f, UnityEngine.Random.Range(0.8f, 1f), 0);
        }
    }
     
	
}
