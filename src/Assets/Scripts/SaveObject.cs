/*
 * Copies a game object's layer, active state, transform, Animator and Rigidbody2D settings into a
 * serializable SaveObjectData snapshot, and writes such a snapshot back. The data getter records
 * every value whatever the flags are. The setter applies a value only when its group's register
 * flag and its own bool on the component are both set. Vector3SaveData holds vectors as three
 * plain floats for the snapshot. Each component registers with GameData on wake, and it reports
 * its destruction only when gameObjectDestroyed is set and no level load is running.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Vector3SaveData
{
    public float x, y, z;

    /// <summary>
    /// The parameterless constructor lets SaveObjectData create empty instances in its field
    /// initializers, with all three components left at zero.
    /// </summary>
    public Vector3SaveData() { }
    public Vector3SaveData(Vector3 vector3)
    {
        this.x = vector3.x;
        this.y = vector3.y;
        this.z = vector3.z;
    }
    public Vector3 getVector3()
    {
        Vector3 newVector3 = new Vector3();

        newVector3.x = this.x;
        newVector3.y = this.y;
        newVector3.z = this.z;

        return newVector3;
    }

    public Vector3 vec3 { get { return new Vector3(x, y, z); } set { x = value.x; y = value.y; z = value.z; } }
    /// <summary>
    /// The vec2 setter writes only x and y, so z keeps its earlier value; the vec2 getter drops z.
    /// </summary>
    public Vector2 vec2 { get { return new Vector2(x, y); } set { x = value.x; y = value.y; } }
}


public class SaveObject : MonoBehaviour
{
    /// <summary>
    /// Each bool here and in the regions below gates one value in the data setter, and a false flag
    /// leaves that property of the live object untouched on load; gameObjectDestroyed instead
    /// decides whether OnDestroy reports the object.
    /// </summary>
    public bool gameObjectDestroyed, transformScale;
    public bool registerAnimator, animatorApplyRootMotion, animatorUpdateMode, animatorCullingMode;
    public bool registerRigidbody, rigidbodyMass, rigidbodyLinearDrag, rigidbodyAngularDrag, rigidbodyInterpolation, rigidbodySleepingMode, rigidbodyConstraints;

    public bool destroyed;


    public SaveObjectData data
    {
        get
        {
            // Components are looked up on every read and either may be missing; its block is then
            // skipped, and the snapshot keeps default values for those fields.
            Animator animator = GetComponent<Animator>();
            Rigidbody2D rigidbody = GetComponent<Rigidbody2D>();

            SaveObjectData saveObjectData = new SaveObjectData();
            //General data:
                saveObjectData.guid = guid;
                saveObjectData.gameObjectLayer = gameObject.layer;
                saveObjectData.gameObjectActiveSelf = gameObject.activeSelf;

            //Transform:
                saveObjectData.transformPosition.vec3 = transform.position;
                saveObjectData.transformRotation.quaternion = transform.rotation;
                saveObjectData.transformScale.vec3 = transform.localScale;

            //Animator
                if (animator != null)
                {
                    saveObjectData.animatorApplyRootMotion = animator.applyRootMotion;
                    saveObjectData.animatorUpdateMode = animator.updateMode;
                    saveObjectData.animatorCullingMode = animator.cullingMode;
                    // The snapshot takes this component's own list instance rather than a copy, so
                    // SaveAll fills the component's list and every snapshot read from this object
                    // shares it.
                    saveObjectData.animatorParameters = animatorParameters;
                    saveObjectData.animatorParameters.SaveAll(animator);
                }

            //Rigidbody
                if (rigidbody != null)
                {
                    saveObjectData.rigidbodyMass = rigidbody.mass;
                    saveObjectData.rigidbodyLinearDrag = rigidbody.drag;
                    saveObjectData.rigidbodyAngularDrag = rigidbody.angularDrag;
                    saveObjectData.rigidbodyGravityScale = rigidbody.gravityScale;
                    saveObjectData.rigidbodyIsKinmatic = rigidbody.isKinematic;
                    saveObjectData.rigidbodyInterpolation = rigidbody.interpolation;
                    saveObjectData.rigidbodySleepingMode = rigidbody.sleepMode;
                    saveObjectData.rigidbodyConstraints = rigidbody.constraints;
                }

            return saveObjectData;
        }


        set
        {
            Animator animator = GetComponent<Animator>();
            Rigidbody2D rigidbody = GetComponent<Rigidbody2D>();

            #region Apply general data
                if (registerGameObject)
                {
                    if (gameObjectLayer) gameObject.layer = value.gameObjectLayer;
                    if (gameObjectActiveSelf) gameObject.SetActiveSafe(value.gameObjectActiveSelf);
                }
            #endregion

            #region Apply transform data
                if (registerTransform)
                {
                    if (transformPosition) transform.position = value.transformPosition.vec3;
                    if (transformRotation) transform.rotation = value.transformRotation.quaternion;
                    if (transformScale) transform.localScale = value.transformScale.vec3;
                }
            #endregion

            #region Apply animator data
                // The Animator and Rigidbody2D groups also need the component to be present;
                // LoadAll runs whenever the animator group applies, with no flag of its own.
                if (registerAnimator && animator != null)
                {
                    if (animatorApplyRootMotion) animator.applyRootMotion = value.animatorApplyRootMotion;
                    if (animatorUpdateMode) animator.updateMode = value.animatorUpdateMode;
                    if (animatorCullingMode) animator.cullingMode = value.animatorCullingMode;

                    value.animatorParameters.LoadAll(animator);
                }
            #endregion

            #region Apply rigidbody data
                if (registerRigidbody && rigidbody != null)
                {
                    if (rigidbodyMass) rigidbody.mass = value.rigidbodyMass;
                    if (rigidbodyLinearDrag) rigidbody.drag = value.rigidbodyLinearDrag;
                    if (rigidbodyAngularDrag) rigidbody.angularDrag = value.rigidbodyAngularDrag;
                    if (rigidbodyGravityScale) rigidbody.gravityScale = value.rigidbodyGravityScale;

                    // When a non-kinematic state is restored, linear and angular velocity are
                    // zeroed, so the body starts the loaded state at rest instead of keeping its
                    // motion from before the load.
                    if (rigidbodyIsKinmatic)
                    {
                        rigidbody.isKinematic = value.rigidbodyIsKinmatic;

                        //Stop any forces if not kinematic:
                        if (!value.rigidbodyIsKinmatic)
                        {
                            rigidbody.velocity = Vector2.zero;
                            rigidbody.angularVelocity = 0;
                        }
                    }

                    if (rigidbodyInterpolation) rigidbody.interpolation = value.rigidbodyInterpolation;
                    if (rigidbodySleepingMode) rigidbody.sleepMode = value.rigidbodySleepingMode;
                    if (rigidbodyConstraints) rigidbody.constraints = value.rigidbodyConstraints;
                }
            #endregion
        }
    }

    private void Awake() { GameData.Register(this); }
    /// <summary>
    /// Destruction during a level load is not reported, so objects torn down by a scene change are
    /// not recorded as destroyed.
    /// </summary>
    private void OnDestroy() { if (gameObjectDestroyed && !LoadingScreen.isLoading) GameData.RegisterDestroyed(this); }


    #region General data
        /// <summary>
        /// The field initializer gives each new component a generated identifier, and the data
        /// getter copies it into the snapshot's guid.
        /// </summary>
        public string guid = ExtraFunctions.NewGUID();
        public bool registerGameObject = true;
        public bool gameObjectLayer = true;
        public bool gameObjectActiveSelf = true;
    #endregion

    #region Transform data
        public bool registerTransform = true;
        public bool transformPosition = true;
        public bool transformRotation = true;
    #endregion

    #region Animator data
        public List<AnimatorParameter> animatorParameters = new List<AnimatorParameter>();
    #endregion

    #region Rigidbody data
        public bool rigidbodyGravityScale = true;
        public bool rigidbodyIsKinmatic = true;
    #endregion
}


/// <summary>
/// Data mirror of the values SaveObject captures; the nested save objects are created up front so
/// the getter can assign through vec3 and quaternion without null checks.
/// </summary>
[System.Serializable]
public class SaveObjectData
{
    #region General data
        public string guid;
        public int gameObjectLayer;
        public bool gameObjectActiveSelf, gameObjectDestroyed;
    #endregion

    #region Transform data
        public Vector3SaveData transformPosition = new Vector3SaveData();
        public QuaternionSaveData transformRotation = new QuaternionSaveData();
        public Vector3SaveData transformScale = new Vector3SaveData();
    #endregion

    #region Animator data
        public bool animatorApplyRootMotion;
        public AnimatorUpdateMode animatorUpdateMode;
        public AnimatorCullingMode animatorCullingMode;
        public List<AnimatorParameter> animatorParameters = new List<AnimatorParameter>();
    #endregion

    #region Rigidbody data
        public float rigidbodyMass;
        public float rigidbodyLinearDrag;
        public float rigidbodyAngularDrag;
        public float rigidbodyGravityScale;
        public bool rigidbodyIsKinmatic;
        public RigidbodyInterpolation2D rigidbodyInterpolation;
        public RigidbodySleepMode2D rigidbodySleepingMode;
        public RigidbodyConstraints2D rigidbodyConstraints;
    #endregion
}
