/*
 * Gives needle spears a poison charge when they lodge in a SpearSnail, then drains that charge
 * each update while the needle sits in another living creature. The drain costs the host health
 * and sometimes stuns it. A second gradient sprite is drawn over the needle and tinted by the
 * remaining charge. The charge, tint and creator live in the per-spear record from GetSpearData,
 * which LodgeInCreature, Update and DrawSprites all read or write.
 */
using RWCustom;
using System.Runtime.CompilerServices;
using static System.Net.Mime.MediaTypeNames;
using System;
using Color = UnityEngine.Color;

using UnityEngine;
using static UnityEngine.Random;

namespace spearsnail
{
    public class PoisonSpearHooks
    {
        /// <summary>
        /// Apply must run once before any poison behaviour exists; each call adds the four hooks
        /// again.
        /// </summary>
        public void Apply(){
            On.Spear.LodgeInCreature += Spear_LodgeInCreature;
            On.Spear.InitiateSprites += Spear_InitiateSprites;
            On.Spear.DrawSprites += Spear_DrawSprites;
            On.Spear.Update += Spear_Update;
        }
        private void Spear_LodgeInCreature(On.Spear.orig_LodgeInCreature orig, Spear self, SharedPhysics.CollisionResult result, bool eu)
        {
            if (result.obj is Creature){
                // The charge is refilled only while it is below 0.7, so a drained needle that
                // lodges in a SpearSnail again goes back to 0.5.
                if((result.obj as Creature).Template.type == CustomTemplates.SpearSnail && self.IsNeedle && self.GetSpearData().poisonAmount < 0.7f)
                {
                        self.GetSpearData().poisonAmount = 0.5f;
                    // Whichever shell colour has the higher grayscale becomes the tint. The
                    // SpearSnail is created as a Snail, which is why the cast to Snail holds.
                    if ((result.obj as Snail).shellColor[1].grayscale >= (result.obj as Snail).shellColor[0].grayscale) self.GetSpearData().spearGradient = (result.obj as Snail).shellColor[1];
                    else self.GetSpearData().spearGradient = (result.obj as Snail).shellColor[0];

                }
            }
            orig(self, result, eu);
        }
        private void Spear_InitiateSprites(On.Spear.orig_InitiateSprites orig, Spear self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam)
        {
            orig(self, sLeaser, rCam);
        }
        private void Spear_Update(On.Spear.orig_Update orig, Spear self, bool eu)
        {
            // The original update runs first, so mode and stuckInChunk reflect this frame before
            // poison is applied.
            orig(self, eu);
            if (self.mode == Weapon.Mode.StuckInCreature && self.GetSpearData().poisonAmount > 0)
            {

                if (self.stuckInChunk.owner is Creature)
                {
                    // Poison neither drains nor harms while stuck in a SpearSnail or a dead
                    // creature, so the charge is kept for the next host.
                    if ((self.stuckInChunk.owner as Creature).Template.type != CustomTemplates.SpearSnail && !(self.stuckInChunk.owner as Creature).dead)
                    {
                        // At 0.0008333 per update, a 0.5 charge lasts about 600 updates.
                        self.GetSpearData().poisonAmount -= 0.0008333f;
                        if ((self.stuckInChunk.owner as Creature).State is HealthState)
                        {
                            ((self.stuckInChunk.owner as Creature).State as HealthState).health -= 0.005f / (self.stuckInChunk.owner as Creature).Template.baseDamageResistance;
                            // Health damage scales inversely with damage resistance: at resistance
                            // 1, 0.005 per update removes 1.0 health in 200 updates. Reaching zero
                            // kills the host here rather than waiting for other damage.
                            if (((self.stuckInChunk.owner as Creature).State as HealthState).health <= 0)
                            {
                                (self.stuckInChunk.owner as Creature).Die();
                            }
                        }
                        Debug.Log((int)self.stuckInChunk.owner.TotalMass);
                        // Range with ints excludes the upper bound, so this rolls 0–200 and passes
                        // only on 200, 1 in 201 per update. Mass truncated to int must be 6–9, so
                        // a mass of 9.9 qualifies and 10.0 does not. The stun lasts 60–120 ticks.
                        if (UnityEngine.Random.Range(0, 201) > 199 && (int)self.stuckInChunk.owner.TotalMass > 5 && (int)self.stuckInChunk.owner.TotalMass < 10)
                        {
                            (self.stuckInChunk.owner as Creature).Stun((int)UnityEngine.Mathf.Lerp(60f, 120f, UnityEngine.Random.value));
                        }
                        // Rolls 0–100 and passes on 99 or 100, 2 in 101 per update. This applies
                        // to hosts with a truncated mass of 5 or less, and the stun lasts 40–100
                        // ticks.
                        if (UnityEngine.Random.Range(0, 101) > 98 && (int)self.stuckInChunk.owner.TotalMass <= 5)
                        {
                            (self.stuckInChunk.owner as Creature).Stun((int)UnityEngine.Mathf.Lerp(40f, 100f, UnityEngine.Random.value));
                        }
                    }
                }
            }
        }
        private void Spear_DrawSprites(On.Spear.orig_DrawSprites orig, Spear self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, UnityEngine.Vector2 camPos)
        {
            // Needles normally have one sprite. It is replaced with a two-sprite array: the body
            // plus a gradient overlay chosen by needle type mod 3, giving variants 1–3. The array
            // is then re-added to the container so both sprites are drawn.
            if (self.IsNeedle && sLeaser.sprites.Length < 2)
            {
                sLeaser.sprites = new FSprite[sLeaser.sprites.Length + 1];
                sLeaser.sprites[0] = new FSprite("BioSpear" + (self.spearmasterNeedleType % 3 + 1), true);
                sLeaser.sprites[1] = new FSprite("BiospearGradient" + (self.spearmasterNeedleType % 3 + 1), true);
                self.AddToContainer(sLeaser, rCam, null);

            }
            orig(self, sLeaser, rCam, timeStacker, camPos);
            // For needles with no creator, the colour the original draw just set is captured each
            // frame as the base colour. Needles with a creator keep the colour already stored.
            if(self.IsNeedle && self.GetSpearData().creator == null)
            {
                self.GetSpearData().spearColor = sLeaser.sprites[0].color;
            }
            if (self.IsNeedle && self.GetSpearData().spearColor != null)
            {
                // The fade ratio is fadecounter over its max, for example 20 of 40 gives 0.5. A
                // live connection forces full strength, and the ratio is floored at 0.01.
                float fade = (float)self.spearmasterNeedle_fadecounter / self.spearmasterNeedle_fadecounter_max;
                if (self.spearmasterNeedle_hasConnection)
                {
                    fade = 1f;
                }
                if (fade < 0.01f)
                {
                    fade = 0.01f;
                }
                // At fade 1 the body shows the stored colour. At 0.5 it sits halfway between that
                // and the spear's own colour.
                UnityEngine.Color color = UnityEngine.Color.Lerp(self.GetSpearData().spearColor, self.color, 1f - fade);
                // The overlay blends from the body colour toward the poison tint by the charge, so
                // a 0.5 charge shows half tint and fades back to the body colour as it drains.
                UnityEngine.Color gradient = UnityEngine.Color.Lerp(color, self.GetSpearData().spearGradient, self.GetSpearData().poisonAmount);
                sLeaser.sprites[0].color = color;
                // The overlay copies the body sprite's position and rotation each frame and is
                // moved in front of it so it stays aligned.
                if (sLeaser.sprites.Length > 1 && !self.bugSpear && self.IsNeedle)
                {
                    sLeaser.sprites[1].element = Futile.atlasManager.GetElementWithName("BiospearGradient" + (self.spearmasterNeedleType % 3 + 1));
                    sLeaser.sprites[1].scale = 1f;
                    sLeaser.sprites[1].alpha = 1f;
                    sLeaser.sprites[1].x = sLeaser.sprites[0].x;
                    sLeaser.sprites[1].y = sLeaser.sprites[0].y;
                    sLeaser.sprites[1].rotation = sLeaser.sprites[0].rotation;
                    sLeaser.sprites[1].MoveInFrontOfOtherNode(sLeaser.sprites[0]);
                    sLeaser.sprites[1].color = gradient;
                }
                // An empty charge hides the overlay entirely.
                if(self.GetSpearData().poisonAmount <= 0)
                {
                    sLeaser.sprites[1].alpha = 0;
                }
            }
            // Spears with a creator are fully shown, except while that creature holds the spear in
            // its first grasp.
            if(self.GetSpearData().creator != null)
            {
                sLeaser.sprites[0].alpha = 1f;
                if (self.GetSpearData().creator.grasps[0] != null)
                {
                    if (self.GetSpearData().creator.grasps[0].grabbed == self)
                    {
                        sLeaser.sprites[0].alpha = 0;
                    }
                }
            }
        }

    }
}
