/*
 * Static registry of sprite particles. AddParticle builds a Particle, which creates its own
 * GameObject and SpriteRenderer under the scene's 2D transform, and adds it to List.
 * Particles.Update, called with the frame time, steps every listed particle. Each particle
 * animates its sprite, applies its behaviors to decide when to destroy its object, and moves by
 * its velocity. Entries stay in List after their object is destroyed, and their Update then
 * returns early.
 */
using UnityEngine;
using System.Collections.Generic;

public static class Particles {

    public static List<Particle> List = new List<Particle>();

    /// <summary>
    /// Multiplies velocity in every move step.
    /// </summary>
    private const float VELOCITY_BOOST = 40.0f;

    public enum Behaviors { LifeTime, AnimateOnce, AlphaFade }
    /// <summary>
    /// One particle, whose behaviors list decides how it ends; a list holding none of them never
    /// destroys its object.
    /// </summary>
    public class Particle {

        // core variables
        private string sprite;
        private int frames;
        private List<Behaviors> behaviors;
        private float lifeTime;
        private float timeAlive;
        private float animationTimer;
        private Vector3 velocity;
        private bool flipped;

        // gameobject info
        private Animations.AnimationData data;
        private GameObject gameObject;
        private SpriteRenderer spriteRenderer;

        // ctor
        public Particle(string sprite, int frames, List<Behaviors> behaviors, int animationSpeed, Vector3 position, Vector3 velocity, float scale, Color color, int sortingOrder, float lifeTime, bool flipped) { 

            // store
            this.sprite = sprite;
            this.behaviors = behaviors;
            this.lifeTime = lifeTime;
            this.frames = frames;
            this.velocity = velocity;
            this.flipped = flipped;

            // create game object
            gameObject = new GameObject();
            gameObject.layer = LayerMask.NameToLayer("2D SPRITES");
            gameObject.name = sprite + " particle";
            gameObject.transform.position = position;
            gameObject.transform.Rotate(new Vector3(90, 0, 0));
            // A negative x scale mirrors the sprite when flipped, and SetScale keeps the same sign
            // rule.
            gameObject.transform.localScale = new Vector3((flipped ? -scale : scale), scale, scale);
            gameObject.transform.parent = GameGlobal.SceneScript.Transform2D;
            spriteRenderer = gameObject.AddComponent<SpriteRenderer>();
            // Animated particles start on the sprite name plus _0, while a frames value of 0 uses
            // the bare name.
            spriteRenderer.sprite = GameResources.GetSprite(sprite + (frames > 0 ? "_0" : string.Empty));
            spriteRenderer.sortingOrder = sortingOrder;
            spriteRenderer.color = color;

            // animate?
            data = new Animations.AnimationData();
            data.Frames = frames;
            data.Rate = animationSpeed;
            data.StartFrame = 0;
            data.Loop = true;
            // Animation loops unless AnimateOnce appears among the behaviors.
            foreach (Behaviors behavior in behaviors) {
                switch (behavior) {
                    case Behaviors.AnimateOnce: data.Loop = false; break;
                }
            }
        }

        public void SetParent(Transform parent) {
            gameObject.transform.parent = parent;
        }

        public void SetScale(float scale) {
            gameObject.transform.localScale = new Vector3((flipped ? -scale : scale), scale, scale);
        }

        public void SetPosition(Vector3 pos, bool localPosition) {
            if (localPosition == true) {
                gameObject.transform.localPosition = pos;
            } else {
                gameObject.transform.position = pos;
            }
        }

        public void Update(float deltaTime) { 

            // Unity objects compare equal to null once destroyed, so a particle whose object is
            // gone is skipped.
            if (spriteRenderer == null || gameObject == null) {
                return;
            }

            // update times:
            timeAlive += deltaTime;
            animationTimer += deltaTime;

            // animate? 
            bool animated = false;
            int frame = 0; // for animated
            if (frames > 0) { // must be at least 1 frame to animate
                frame = Animations.GetFrame(data, animationTimer, out animated);
                // A frame index past the last sprite counts as finished, which AnimateOnce uses
                // below.
                if (frame < frames) {
                    spriteRenderer.sprite = GameResources.GetSprite(sprite + "_" + frame);
                } else {
                    animated = true;
                }
            } else { // single-frame
                spriteRenderer.sprite = GameResources.GetSprite(sprite);
            }

            // behaviors to update:
            foreach (Behaviors behavior in behaviors) {
                switch (behavior) {
                    case Behaviors.AlphaFade:
                        if (animationTimer < lifeTime) {
                            // Alpha falls linearly with age; a lifeTime of 2 with 0.5 s elapsed
                            // gives 0.75.
                            float alpha = (1 - (animationTimer / lifeTime));
                            spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, alpha);
                            if (spriteRenderer.color.a < 0.01f) {
                                GameObject.Destroy(gameObject);
                            }
                        } else {
                            GameObject.Destroy(gameObject);
                        }
                        break;
                    case Behaviors.AnimateOnce:
                        if (animated || frame > frames) {
                            GameObject.Destroy(gameObject);
                        }
                        break;
                    default: // default lifetime behavior
                        // This case covers LifeTime, the only other value.
                        if (timeAlive > lifeTime) {
                            GameObject.Destroy(gameObject);
                        }
                        break;
                }
            }

            // move? 
            gameObject.transform.position = gameObject.transform.position + velocity * deltaTime * VELOCITY_BOOST;

        }
    }

    //------------------
    public static Particle AddParticle(string sprite, int frames, List<Behaviors> behaviors, int animationSpeed, Vector3 position, Vector3 velocity, float scale, Color color, int sortingOrder, float lifeTime = 1.0f, bool flipped = false) { 
        Particle particle = new Particle(sprite, frames, behaviors, animationSpeed, position, velocity, scale, color, sortingOrder, lifeTime, flipped);
        List.Add(particle);
        return particle;
    }

    //------------------
    public static void Update(float deltaTime) {
        // List must not change while this loop runs, since changing a List during foreach throws;
        // AddParticle cannot be called from inside it.
        foreach (Particle particle in List) {
            particle.Update(deltaTime);
        }
    }

}
