/*
 * Holds the editor-authored description of one game scene: have-flags, difficulty, availability
 * rules, a hitbox, and parallel arrays of preprocessed objects. Awake destroys the object as soon
 * as it is instantiated in a running scene, so the component is only ever read as data. Callers
 * get the objects through GetObjectsForSurvival or a GetObjectsForLevel overload, each copying
 * entries into PlayObjectInfo and shifting them along x by a caller offset. The SortedList
 * overload also makes x positions unique so they can serve as keys. The Real properties combine
 * the stored hitbox with the Left and Right offsets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class SceneInfo : MonoBehaviour
{
    //==============================================================================
    [SerializeField] private bool sceneEnabled = true;
    /// <summary>
    /// Five parallel arrays with one entry per object. The GetObjects methods walk preprocessedPos
    /// and read the other four at the same index, so each must be at least as long.
    /// </summary>
    [SerializeField] private Vector2[] preprocessedPos = null;
    [SerializeField] private float[] preprocessedTrg = null;
    [SerializeField] private string[] preprocessedIDs = null;
    [SerializeField] private float[] preprocessedSpd = null;
    [SerializeField] private bool[] preprocessedFrz = null;

    [SerializeField] private int difficultLevel = 0;
    [SerializeField] private int priority = 0;
    [SerializeField] private int coinCount = 0;
    [SerializeField] private float xOffsetLeft = 0;
    [SerializeField] private float xOffsetRight = 0;
    [SerializeField] private float finishX = 0;

    /// <summary>
    /// These flags and coinCount have getters only, so they change only through serialized data.
    /// </summary>
    [SerializeField] private bool haveBarriers = false;
    [SerializeField] private bool haveRunners = false;
    [SerializeField] private bool haveSheeps = false;
    [SerializeField] private bool haveBullmans = false;
    [SerializeField] private bool haveTugs = false;
    [SerializeField] private bool haveLifters = false;
    [SerializeField] private bool haveCoins = false;

    [SerializeField] private bool difLevelNext = false;
    [SerializeField] private bool sheepRider = false;
    /// <summary>
    /// Stored as an int holding a SceneType value; IsMission reads and writes it through casts.
    /// </summary>
    [SerializeField] private int sceneType = (int)SceneInfo.SceneType.UNKNOWN;
    [SerializeField] private float solrizoSpeed = 0;
    [SerializeField] private bool canStretchAndSqueeze = true;
    [SerializeField] private float createFromDistance = 0;
    [SerializeField] private bool metersEnabled = false;
    [SerializeField] private bool availableAtDay = true;
    [SerializeField] private bool availableAtNight = true;
    [SerializeField] private bool availableOnlyAtPursuit = false;
    [SerializeField] private float leftSandS = 3f;
    [SerializeField] private float rightSandS = 3f;
    [SerializeField] private float metersMin = 0;
    [SerializeField] private float metersMax = 0;
    [SerializeField] private float localMetersMin = 0;
    [SerializeField] private float localMetersMax = 0;
    /// <summary>
    /// Defaults to the four listed BackgroundType values combined with bitwise OR.
    /// </summary>
    [SerializeField] private BackgroundType backgroundType = BackgroundType.NONE | BackgroundType.STADION | BackgroundType.FROZEN | BackgroundType.INFERNO;
    [SerializeField] private SceneInfo.SceneListType listType = SceneInfo.SceneListType.DEFAULT;
    [SerializeField] private bool startWithCloak = true;

    //==============================================================================
    public Vector2[] PreprocessedPos
    { // используется панелькой ScenesManagerPanel
        get {
            return preprocessedPos;
        }
        set {
            preprocessedPos = value;
        }
    }

    public float[] PreprocessedTrg
    { // используется панелькой ScenesManagerPanel
        get {
            return preprocessedTrg;
        }
        set {
            preprocessedTrg = value;
        }
    }
    
    public string[] PreprocessedIDs
    { // используется панелькой ScenesManagerPanel
        get {
            return preprocessedIDs;
        }
        set {
            preprocessedIDs = value;
        }
    }

    public float[] PreprocessedSpd
    { // используется панелькой ScenesManagerPanel
        get 
        {
            return preprocessedSpd;
        }
        set 
        {
            preprocessedSpd = value;
        }
    }

    public bool[] PreprocessedFrz
    { // используется панелькой ScenesManagerPanel
        get 
        {
            return preprocessedFrz;
        }
        set 
        {
            preprocessedFrz = value;
        }
    }

    public List<string> UniqueIDs
    { // используется панелькой ScenesManagerPanel
        // Builds a fresh list with each ID once, in order of first appearance (a, b, a gives a,
        // b). The Contains check makes this quadratic in the array length, and preprocessedIDs
        // must not be null.
        get {
            List<string> result = new List<string>();
            for (int i = 0; i < preprocessedIDs.Length; i++) {
                if (!result.Contains(preprocessedIDs[i])) {
                    result.Add(preprocessedIDs[i]);
                }
            }
            return result;
        }
    }

    public int DifficultLevel
    { // используется панелькой ScenesManagerPanel
        get {
            return difficultLevel;
        }
        set {
            difficultLevel = value;
        }
    }

    public int Priority
    { // используется панелькой ScenesManagerPanel
        get {
            return priority;
        }
        set {
            priority = value;
        }
    }

    public int CoinsCount
    { // используется панелькой ScenesManagerPanel
        get {
            return coinCount;
        }
    }

    public float Left
    { // используется панелькой ScenesManagerPanel
        get {
            return xOffsetLeft;
        }
        set {
            xOffsetLeft = value;
        }
    }

    public float Right
    { // используется панелькой ScenesManagerPanel
        get {
            return xOffsetRight;
        }
        set {
            xOffsetRight = value;
        }
    }

    public bool HaveBarriers
    {
        get {
            return haveBarriers;
        }
    }

    public bool HaveRunners
    {
        get {
            return haveRunners;
        }
    }

    public bool HaveSheeps
    {
        get {
            return haveSheeps;
        }
    }

    public bool HaveBullmans
    {
        get {
            return haveBullmans;
        }
    }

    public bool HaveTugs
    {
        get {
            return haveTugs;
        }
    }

    public bool HaveLifters
    {
        get {
            return haveLifters;
        }
    }

    public bool HaveCoins
    {
        get {
            return haveCoins;
        }
    }
    
    public float FinishX
    { // используется панелькой ScenesManagerPanel
        get {
            return finishX;
        }
        set {
            finishX = value;
        }
    }

    public bool SceneEnabled
    { // используется панелькой ScenesManagerPanel
        get {
            return sceneEnabled;
        }
        set {
            sceneEnabled = value;
        }
    }

    public bool NextDifficultLevel
    { // используется панелькой ScenesManagerPanel
        get {
            return difLevelNext;
        }
        set {
            difLevelNext = value;
        }
    }

    public bool SheepRider
    { // используется панелькой ScenesManagerPanel
        get {
            return sheepRider;
        }
        set {
            sheepRider = value;
        }
    }

    public bool IsMission
    { // используется панелькой ScenesManagerPanel
        get {
            return ((SceneInfo.SceneType)sceneType) == SceneType.MISSION;
        }
        // Only a scene of type UNKNOWN can be set: true makes it MISSION and false makes it
        // SURVIVAL. After that, the setter does nothing.
        set {
            if(((SceneInfo.SceneType)sceneType) == SceneType.UNKNOWN) {
                if(value) {
                    sceneType = (int)SceneType.MISSION;
                } else {
                    sceneType = (int)SceneType.SURVIVAL;
                }
            }
        }
    }

    public float SolrizoSpeed
    { // используется LevelManager
        get {
            return solrizoSpeed;
        }
        // Keeps solrizoSpeed no greater than solrizoSpeed2 by raising the upper bound; for example,
        // setting 150 while solrizoSpeed2 is 100 makes both 150.
        set {
            solrizoSpeed = value;
            if(solrizoSpeed > solrizoSpeed2) {
                solrizoSpeed2 = solrizoSpeed;
            }
        }
    }

    [SerializeField] private float solrizoSpeed2 = 100;
    public float SolrizoSpeed2
    { // используется LevelManager
        get {
            return solrizoSpeed2;
        }
        // Keeps the pair ordered from the other side by lowering solrizoSpeed; for example, setting
        // 80 while solrizoSpeed is 120 makes both 80.
        set {
            solrizoSpeed2 = value;
            if (solrizoSpeed2 < solrizoSpeed) {
                solrizoSpeed = solrizoSpeed2;
            }
        }
    }

    public float CreateFromDistance
    { // используется LevelManager
        get
        {
            return createFromDistance;
        }
        set
        {
            // Negative distances are raised to 0, so -5 becomes 0.
            createFromDistance = value;
            createFromDistance = Mathf.Max(0, createFromDistance);
        }
    }

    public bool CanStretchAndSqueeze
    { // используется LevelManager
        get {
            return canStretchAndSqueeze;
        }
        set {
            canStretchAndSqueeze = value;
        }
    }

    public bool MetersEnabled
    { // используется LevelManager
        get {
            return metersEnabled;
        }
        set {
            metersEnabled = value;
        }
    }

    public float LeftSandS
    { // используется панелькой ScenesManagerPanel
        get
        {
            return leftSandS;
        }
        set
        {
            // Negative values become 0, here and in the five setters below. Values written by
            // Unity's serializer bypass these setters.
            leftSandS = Mathf.Max(0, value);
        }
    }

    public float RightSandS
    { // используется панелькой ScenesManagerPanel
        get
        {
            return rightSandS;
        }
        set
        {
            rightSandS = Mathf.Max(0, value);
        }
    }

    public float MetersMin
    { // используется панелькой ScenesManagerPanel
        get
        {
            return metersMin;
        }
        set
        {
            metersMin = Mathf.Max(0, value);
        }
    }

    public float MetersMax
    { // используется панелькой ScenesManagerPanel
        get
        {
            return metersMax;
        }
        set
        {
            metersMax = Mathf.Max(0, value);
        }
    }

    public float LocalMetersMin
    { // используется SandySceneManager
        get
        {
            return localMetersMin;
        }
        set
        {
            localMetersMin = Mathf.Max(0, value);
        }
    }

    public float LocalMetersMax
    { // используется SandySceneManager
        get
        {
            return localMetersMax;
        }
        set
        {
            localMetersMax = Mathf.Max(0, value);
        }
    }

    public bool AvailableAtDay
    { // используется LevelManager
        get {
            return availableAtDay;
        }
        set {
            availableAtDay = value;
        }
    }

    public bool AvailableAtNight
    { // используется LevelManager
        get {
            return availableAtNight;
        }
        set {
            availableAtNight = value;
        }
    }

    public bool AvailableOnlyAtPursuit
    { // используется LevelManager
        get {
            return availableOnlyAtPursuit;
        }
        set {
            availableOnlyAtPursuit = value;
        }
    }

    public BackgroundType BGType
    { // используется LevelManager
        get {
            return backgroundType;
        }
        set {
            backgroundType = value;
        }
    }

    public SceneInfo.SceneListType ListType
    { // используется LevelManager
        get {
            return listType;
        }
        set {
            listType = value;
        }
    }

    public bool StartWithCloak
    { // используется LevelManager
        get {
            return startWithCloak;
        }
        set {
            startWithCloak = value;
        }
    }

    // ================================================================
    [SerializeField] private int objCount = 0;
    [SerializeField] private Vector2[] pos = null;
    [SerializeField] private string[] id = null;
    [SerializeField] private bool[] freeze = null;

    [SerializeField] private int generatedObjCount = 0;
    [SerializeField] private Vector2[] generatedPos = null;
    [SerializeField] private string[] generatedID = null;

    [SerializeField] private int splinesCount = 0;
    [SerializeField] private int[] splinesPointsStart = null;
    [SerializeField] private int[] splinesPointsCount = null;
    [SerializeField] private Vector2[] splinesPos = null;
    [SerializeField] private Vector2[] splinesPointsPos = null;
    [SerializeField] private string[] splinesID = null;
    [SerializeField] private float[] splinesDist = null;

    [SerializeField] private float[] deathPos = null;
    
    [SerializeField] private bool startWithSheep = false;
    public bool StartWithSheep
    { // используется SandySceneManager
        get { return startWithSheep; }
        set { startWithSheep = value; }
    }

    [SerializeField] private bool loopLevel = false;
    public bool LoopLevel
    { // используется SandySceneManager
        get { return loopLevel;  }
        set { loopLevel = value; }
    }

    [SerializeField] private bool freezeSpeed = true;
    public bool FreezeSpeed
    { // используется LevelManager
        get { return freezeSpeed; }
        set { freezeSpeed = value; }
    }

    /// <summary>
    /// Explicit values, because the type is serialized as an int in sceneType.
    /// </summary>
    public enum SceneType
    {
        UNKNOWN = 0, 
        SURVIVAL = 1,
        MISSION = 2,
    }
    
    public enum SceneListType
    {
        DEFAULT,
        BARRIERS,
        ROPERS,
        POWER,
        /// <summary>
        /// GROUND is another name for DEFAULT with the same value, so code cannot tell the two
        /// apart.
        /// </summary>
        GROUND = DEFAULT
    }

    //==============================================================================    

    public bool Valid
    {
        get {
            // Reports every scene as valid without any check.
            return true;
        }
    }
    
    /// <summary>
    /// Mutable copy of one preprocessed object. Because pos is a field, not a property, the
    /// GetObjects methods can shift pos.x in place.
    /// </summary>
    public class PlayObjectInfo
    {
        public string id;
        public Vector2 pos;
        public float speed;
        public bool freeze;
        public float target;

        public PlayObjectInfo(string id, Vector2 pos, float speed, bool freeze, float target)
        {
            this.id = id;
            this.pos = pos;
            this.speed = speed;
            this.freeze = freeze;
            this.target = target;
        }
    }

    /// <summary>
    /// Orders objects by ascending x and returns 0 for equal x; suits List.Sort with a Comparison
    /// delegate.
    /// </summary>
    public static int ComparePlayObjects(PlayObjectInfo a, PlayObjectInfo b)
    {
        if (a.pos.x < b.pos.x)
        {
            return -1;
        }
        if (a.pos.x > b.pos.x)
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Fills deathPos with one value per entry of id, passing each object's x from pos, so pos must
    /// be at least as long as id.
    /// </summary>
    public void PreprocessDeathPosition()
    {
        Debug.Log("PreprocessDeathPosition");

        deathPos = new float[id.Length];
        for (int i = 0; i < id.Length; i++) {
            deathPos[i] = ObjectLink.GetDeathPosition(this, id[i], pos[i].x);
        }
    }

    /// <summary>
    /// Copies every preprocessed object and shifts both its x and its target by edgeX; x 3 and
    /// target 7 with edgeX 100 become 103 and 107.
    /// </summary>
    public void GetObjectsForSurvival(out List<PlayObjectInfo> objects, float edgeX)
    {
        objects = new List<PlayObjectInfo>();
        for (int i = 0; i < preprocessedPos.Length; i++) {
            PlayObjectInfo info = new PlayObjectInfo(preprocessedIDs[i], preprocessedPos[i], preprocessedSpd[i], preprocessedFrz[i], preprocessedTrg[i]);
            info.pos.x += edgeX;
            info.target += edgeX;
            objects.Add(info);
        }
    }
    
    /// <summary>
    /// Same copy-and-shift as GetObjectsForSurvival, with offset in place of edgeX.
    /// </summary>
    public void GetObjectsForLevel(out List<PlayObjectInfo> objects, float offset)
    {
        objects = new List<PlayObjectInfo>();
        for (int i = 0; i < preprocessedPos.Length; i++)
        {
            PlayObjectInfo info = new PlayObjectInfo(preprocessedIDs[i], preprocessedPos[i], preprocessedSpd[i], preprocessedFrz[i], preprocessedTrg[i]);
            info.pos.x += offset;
            info.target += offset;
            objects.Add(info);
        }
    }

    /// <summary>
    /// Returns the objects keyed and ordered by shifted x. SortedList keys must be unique, so a
    /// taken x is nudged upward before insertion. The object's own pos.x moves with its key, but
    /// target does not.
    /// </summary>
    public void GetObjectsForLevel(out SortedList objects, float offset) {
        objects = new SortedList(preprocessedPos.Length);
        for (int i = 0; i < preprocessedPos.Length; i++) {
            PlayObjectInfo info = new PlayObjectInfo(preprocessedIDs[i], preprocessedPos[i], preprocessedSpd[i], preprocessedFrz[i], preprocessedTrg[i]);
            info.pos.x += offset;
            info.target += offset;
            // Tries a step of 0.0001 and, each time float precision leaves the value unchanged, a
            // tenfold larger step, up to 1. At x = 10000, adding 0.0001 changes nothing, so 0.001
            // is used and the key becomes about 10000.001. The loop repeats until the key is free.
            while(objects.ContainsKey(info.pos.x)) {
                float tmpVal = info.pos.x;
                info.pos.x += 0.0001f;
                if(tmpVal == info.pos.x) {
                    tmpVal = info.pos.x;
                    info.pos.x += 0.001f;
                    if(tmpVal == info.pos.x) {
                        tmpVal = info.pos.x;
                        info.pos.x += 0.01f;
                        if(tmpVal == info.pos.x) {
                            tmpVal = info.pos.x;
                            info.pos.x += 0.1f;
                            if(tmpVal == info.pos.x) {
                                tmpVal = info.pos.x;
                                info.pos.x += 1f;
                            }
                        }
                    }
                }
            }
            objects.Add(info.pos.x, info);
        }
    }

    /// <summary>
    /// True when gObj is a direct child of this object or a child of one of those children; null
    /// gives false.
    /// </summary>
    private bool Contains(GameObject gObj)
    {
        if (gObj == null) {
            return false;
        }
        Transform childTransf = gObj.transform;
        for (int i = 0; i < transform.GetChildCount(); i++)
        {
            if (transform.GetChild(i) == childTransf || childTransf.parent == transform.GetChild(i)) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Removes the object the moment it is instantiated in a running scene.
    /// </summary>
    private void Awake() {
        Destroy(gameObject);
    }

    public Vector3 Center
    {
        get
        {
            return center;
        }
    }
    public Vector3 Size
    {
        get
        {
            return size;
        }
    }
    /// <summary>
    /// Половина размера хитбокса без учёта смещёния мира.
    /// </summary>
    public Vector3 HalfSize
    {
        get
        {
            return size * 0.5f;
        }
    }
    /// <summary>
    /// Текущий размер хитбокса плюс смещение мира. Не учитывается "Center".
    /// </summary>
    public Vector3 RealSize
    {
        get
        {
            Vector3 realSize = Size;
            // Widens x by the span from Left to Right; size.x 10 with Left -2 and Right 3 gives
            // 15.
            realSize.x += Right - Left;
            return realSize;
        }
    }
    /// <summary>
    /// Текущая половина размера хитбокса плюс смещение мира. Не учитывается "Center".
    /// </summary>
    public Vector3 RealHalfSize
    {
        get
        {
            return RealSize * 0.5f;
        }
    }
    /// <summary>
    /// Текущий центр хитбокса учитывая смещение мира и центра хитбокса.
    /// </summary>
    public Vector3 RealCenter
    {
        get
        {
            // Shifted along z by the hitbox depth plus 0.1, and along x by the midpoint of Left
            // and Right; with Left -2 and Right 3 that is +0.5.
            Vector3 realCenter = transform.position + Center + new Vector3(0, 0, Size.z + 0.1f);
            realCenter.x += (Left + Right) * 0.5f;
            return realCenter;
        }
    }

    /// <summary>
    /// Authored local hitbox; the Real properties add the Left and Right offsets to it.
    /// </summary>
    [SerializeField]
    private Vector3 center;
    [SerializeField]
    private Vector3 size;

    private int lastChildCount;
}
