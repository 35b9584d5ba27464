/*
 * Gives snails with the SpearSnail template a spear attack through On hooks, keeping per-snail
 * state in a weak table filled lazily by GetOrCreateValue. MiniClick grows spearProgress from 0 to
 * 3 in timed steps. Click at stage 3 aims at the most uneasy tracked creature, stores throwDir and
 * starts a 10-tick boptimer. While boptimer runs, Update creates a spear in grasp 0, holds it and
 * swings the body toward the aim. It calls ShootSpear once the heading is within 20 degrees or the
 * timer ends. The graphics hooks add two spear sprites whose length follows spearProgress, and the
 * AI hooks bias tile choice and double unease.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using RWCustom;
using BepInEx;
using MoreSlugcats;
using UnityEngine;
using Random = UnityEngine.Random;


namespace spearsnail
{
    public class SpearSnailHooks
    {
        /// <summary>
        /// Per-snail state. spearProgress is the charge stage from 0 to 3. boptimer counts down the
        /// aiming phase from 10. shotTimer is the cooldown after a click. throwDir is the unit aim
        /// vector. superSuck is the suck point pinned during aiming. shelldown records whether the
        /// back chunk pointed near 180 degrees when aiming began.
        /// </summary>
        public class SpearSnailData 
        {
           
            public int shotTimer;
            public int shotTimerMax = 400;
            public int speartype;
            public int miniClickTimer;
            public int spearCount = 3;
            public int boptimer;
            public Vector2 superSuck;
            public Vector2 throwDir;
            public Boolean hasSpear;
            public int spearProgress;
            public int hunger;
            public bool shelldown;

        }

        /// <summary>
        /// Keyed weakly, so an entry goes away with its snail. GetOrCreateValue makes a default
        /// entry for any snail passed in, including non-spear snails.
        /// </summary>
        readonly ConditionalWeakTable<Snail, SpearSnailData> snailDataCWT = new();


        public void Apply()
        {
          
            On.SnailGraphics.InitiateSprites += snailgraphics_initiatesprites;
            On.Snail.MiniClick += MiniClick;
            On.Snail.Click += Clicked;
            On.Snail.Update += Snail_Update;
            On.Snail.Die += Snail_Die;
            On.Snail.ctor += Snail_ctor;
            On.SnailAI.CreatureUnease += SnailAI_Unease;
            On.Snail.PlaceInRoom += Snail_PlaceInRoom;
            On.SnailGraphics.DrawSprites += SnailGraphics_DrawSprites;
            On.Snail.Act += Snail_Act;
            On.SnailGraphics.AddToContainer += SnailGraphics_AddToContainer;
            On.Snail.TerrainImpact += Snail_TerrainImpact;
            On.SnailAI.TileIdleScore += SnailAI_TileIdleScore;
        }

        /// <summary>
        /// Creates the data entry before the base placement runs; the value itself is not used
        /// here.
        /// </summary>
        private void Snail_PlaceInRoom(On.Snail.orig_PlaceInRoom orig, Snail self, Room placeRoom)
        {
          
            if (self.Template.type == CustomTemplates.SpearSnail)
            {
                var spearSnailData = snailDataCWT.GetOrCreateValue(self);
               
            }
             orig.Invoke(self, placeRoom);
        }
        /// <summary>
        /// Adds a bonus to the base idle score. It gains 100 when floor altitude is above 5, loses
        /// 100 on tiles with water and gains 100 otherwise. For example, a dry tile at altitude 8
        /// gets +200, and a wet tile at altitude 2 gets -100.
        /// </summary>
        private float SnailAI_TileIdleScore(On.SnailAI.orig_TileIdleScore orig, SnailAI self, WorldCoordinate pos)
        {

            if (self.snail.Template.type == CustomTemplates.SpearSnail)
            {
                float d = 0;
                if (self.snail.room.aimap.getAItile(pos).floorAltitude > 5)
                {
                    d += 100f;
                }
                if (self.snail.room.GetTile(pos).AnyWater)
                {
                    d -= 100f;
                }
                else
                {
                    d += 100f;
                }
                return orig(self, pos) + d;
            }
            else return orig(self, pos);
           
        }
        /// <summary>
        /// Passes straight through to the base Act for every snail.
        /// </summary>
        private void Snail_Act(On.Snail.orig_Act orig, Snail self)
        {
           
             orig.Invoke(self);
            
        }
        /// <summary>
        /// Spear snails skip the base terrain impact entirely; only other snails reach orig.
        /// </summary>
        private void Snail_TerrainImpact(On.Snail.orig_TerrainImpact orig, Snail self, int chunk, IntVector2 direction, float speed, bool firstContact)
        {
            if (self.Template.type != CustomTemplates.SpearSnail)
            {

                orig(self, chunk, direction, speed, firstContact);
            }
        }
        private void Snail_ctor(On.Snail.orig_ctor orig, Snail self, AbstractCreature abstractCreature, World world)
        {

          
            orig(self, abstractCreature, world);

            if (self.Template.type == CustomTemplates.SpearSnail)
            {
                SpearSnailData spearSnailData = snailDataCWT.GetOrCreateValue(self);

                // Integer Random.Range excludes the upper bound, so this always yields 1.
                spearSnailData.hunger = UnityEngine.Random.Range(1, 2);
                // Scales the base size by 1.3, which in turn lengthens the drawn spear, since its
                // scaleY is multiplied by size.
                self.size *= 1.3f; 

            }
        }

        private void SnailGraphics_AddToContainer(On.SnailGraphics.orig_AddToContainer orig, SnailGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, FContainer newContainer)
        {
            orig.Invoke(self, sLeaser, rCam, newContainer);
            // The length check skips calls made before InitiateSprites has grown the array to 11.
            if (self.snail.Template.type == CustomTemplates.SpearSnail && sLeaser.sprites.Length == 11)
            {
                // Sprites 9 and 10 are moved to the Midground container, separate from wherever
                // orig placed the body.
                FContainer midground = rCam.ReturnFContainer("Midground");
                midground.AddChild(sLeaser.sprites[9]);
                midground.AddChild(sLeaser.sprites[10]);
            }
            }
        /// <summary>
        /// Places the two extra sprites before the base DrawSprites runs for every snail.
        /// </summary>
        private void SnailGraphics_DrawSprites(On.SnailGraphics.orig_DrawSprites orig, SnailGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos)
        {
            if (self.snail.Template.type == CustomTemplates.SpearSnail && sLeaser.sprites.Length == 11)
            {
                SpearSnailData spearSnailData = snailDataCWT.GetOrCreateValue(self.snail);
               
                //Move the spear sprites to where they need to be
                sLeaser.sprites[9].x = Mathf.Lerp(self.snail.mainBodyChunk.lastPos.x - self.snail.mainBodyChunk.Rotation.x * 15f, self.snail.mainBodyChunk.pos.x - self.snail.mainBodyChunk.Rotation.x * 10, timeStacker) - camPos.x;
                sLeaser.sprites[9].y = Mathf.Lerp(self.snail.mainBodyChunk.lastPos.y - self.snail.mainBodyChunk.Rotation.y * 15f, self.snail.mainBodyChunk.pos.y - self.snail.mainBodyChunk.Rotation.y * 10, timeStacker) - camPos.y;
                sLeaser.sprites[9].scaleX = 0.05f;
                sLeaser.sprites[9].rotation = Custom.VecToDeg(self.snail.bodyChunks[1].Rotation);
                // Both spear sprites sit behind shell sprite 6, with the gradient layered just in
                // front of the spear.
                sLeaser.sprites[9].MoveBehindOtherNode(sLeaser.sprites[6]);
                sLeaser.sprites[10].x = Mathf.Lerp(self.snail.mainBodyChunk.lastPos.x - self.snail.mainBodyChunk.Rotation.x * 15f, self.snail.mainBodyChunk.pos.x - self.snail.mainBodyChunk.Rotation.x * 10, timeStacker) - camPos.x;
                sLeaser.sprites[10].y = Mathf.Lerp(self.snail.mainBodyChunk.lastPos.y - self.snail.mainBodyChunk.Rotation.y * 15f, self.snail.mainBodyChunk.pos.y - self.snail.mainBodyChunk.Rotation.y * 10, timeStacker) - camPos.y;
                sLeaser.sprites[10].scaleX = 0.05f;
                sLeaser.sprites[10].rotation = Custom.VecToDeg(self.snail.bodyChunks[1].Rotation);
                sLeaser.sprites[10].MoveBehindOtherNode(sLeaser.sprites[6]);
                sLeaser.sprites[10].MoveInFrontOfOtherNode(sLeaser.sprites[9]);
               
                // Uses the shell color with the higher grayscale, the lighter of the two. Update
                // applies the same rule when coloring the real spear.
                if (self.snail.shellColor[1].grayscale < self.snail.shellColor[0].grayscale) {
                    sLeaser.sprites[9].color = self.snail.shellColor[0];
                    sLeaser.sprites[10].color = self.snail.shellColor[0];
                }
                else
                {
                    sLeaser.sprites[9].color = self.snail.shellColor[1];
                    sLeaser.sprites[10].color = self.snail.shellColor[1];
                }

                // Length grows with the charge stage: scaleY is 0.3, 0.5 or 0.7 times size. At
                // size 1.3 and stage 2 that is 0.65.
                switch (spearSnailData.spearProgress)
                {
                    case 0: //Hide the spear sprites if there's no spear
                        sLeaser.sprites[9].alpha = 0f;
                        sLeaser.sprites[10].alpha = 0f;
                        break;
                    case 1:
                        sLeaser.sprites[9].alpha = 1f;
                        sLeaser.sprites[9].scaleX = 0.6f;
                        sLeaser.sprites[9].scaleY = 0.3f * self.snail.size;
                        sLeaser.sprites[10].alpha = 1f;
                        sLeaser.sprites[10].scaleX = 0.6f;
                        sLeaser.sprites[10].scaleY = 0.3f * self.snail.size;
                        break;
                    case 2:
                        sLeaser.sprites[9].alpha = 1f;
                        sLeaser.sprites[9].scaleX = 0.6f;
                        sLeaser.sprites[9].scaleY = 0.5f * self.snail.size;
                        sLeaser.sprites[10].alpha = 1f;
                        sLeaser.sprites[10].scaleX = 0.6f;
                        sLeaser.sprites[10].scaleY = 0.5f * self.snail.size;
                        break;
                    case 3:
                        sLeaser.sprites[9].alpha = 1f;
                        sLeaser.sprites[9].scaleX = 0.6f;
                        sLeaser.sprites[9].scaleY = 0.7f * self.snail.size;
                        sLeaser.sprites[10].alpha = 1f;
                        sLeaser.sprites[10].scaleX = 0.6f;

               
                   
                        sLeaser.sprites[10].scaleY = 0.7f * self.snail.size;
                        break;
                }
                // During aiming, the full stage-3 spear is shown whatever spearProgress holds.
                if (spearSnailData.boptimer > 0)
                {
                    sLeaser.sprites[9].alpha = 1f;
                    sLeaser.sprites[9].scaleX = 0.6f;
                    sLeaser.sprites[9].scaleY = 0.7f * self.snail.size;
                    sLeaser.sprites[10].alpha = 1f;
                    sLeaser.sprites[10].scaleX = 0.6f;
                    sLeaser.sprites[10].scaleY = 0.7f * self.snail.size;
                }

           
                
            }
           orig.Invoke(self, sLeaser, rCam, timeStacker, camPos);
        }

        private float SnailAI_Unease(On.SnailAI.orig_CreatureUnease orig, SnailAI self, AbstractCreature crit)
        {
            // Doubling applies to every creature, so getTarget's choice of the most uneasy one is
            // unchanged, while the values themselves grow; for example, 0.3 becomes 0.6.
            float returnUnease = orig.Invoke(self, crit);
            if (self.snail.Template.type == CustomTemplates.SpearSnail)
            {
                returnUnease *= 2;
            }
           
            return returnUnease;
        }
        private void snailgraphics_initiatesprites(On.SnailGraphics.orig_InitiateSprites orig, SnailGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam)
        {
            orig(self, sLeaser, rCam);
            // The entry is fetched before the type check, so plain snails also get one here.
            SpearSnailData spearSnailData = snailDataCWT.GetOrCreateValue(self.snail);

            if (self.snail.Template.type == CustomTemplates.SpearSnail)
            {
                // Grows the leaser from 9 to 11 sprites; indices 9 and 10 hold the spear and its
                // gradient.
                Array.Resize(ref sLeaser.sprites, 11); //Add 2 extra sprites
                // speartype % 3 + 1 picks the element suffix 1 to 3; for example, speartype 2
                // gives "BioSpear3".
                sLeaser.sprites[9] = new FSprite("BioSpear" + ((spearSnailData.speartype % 3 + 1).ToString()), true);
                // anchorY 0.2 pivots each sprite near its base, so rotation swings the spear from
                // the shell end.
                sLeaser.sprites[9].anchorY = .2f;
                sLeaser.sprites[10] = new FSprite("BiospearGradient" + ((spearSnailData.speartype % 3 + 1).ToString()), true);
                sLeaser.sprites[10].anchorY = .2f;
            }

            if (self.snail.Template.type == CustomTemplates.SpearSnail)
            {
                // Replaces the base shell sprites 6 and 7 with cone-shell elements tinted with the
                // two shell colors. AddToContainer then places the new sprites and moves 9 and 10
                // to Midground.
                sLeaser.sprites[6] = new FSprite("ConesnailShellA", true);
                sLeaser.sprites[6].color = self.snail.shellColor[0];
                sLeaser.sprites[7] = new FSprite("ConesnailShellB", true);
                sLeaser.sprites[7].color = self.snail.shellColor[1];
                self.AddToContainer(sLeaser, rCam, null);
            }
        }
        private void Snail_Die(On.Snail.orig_Die orig, Snail self)
        {
            orig.Invoke(self);
            if (self.Template.type == CustomTemplates.SpearSnail)
            {

                // Drops whatever is in grasp 0, and the zeroed progress hides the drawn spear.
                self.ReleaseGrasp(0);
                SpearSnailData spearSnailData = snailDataCWT.GetOrCreateValue(self);

                spearSnailData.spearProgress = 0;

            }

        }
        private void Snail_Update(On.Snail.orig_Update orig, Snail self, bool eu)
        {
            orig.Invoke(self, eu);
            if (self.Template.type == CustomTemplates.SpearSnail) {
                SpearSnailData spearSnailData = snailDataCWT.GetOrCreateValue(self);
                // A real spear is only made while aiming, with an empty grasp, no fresh click and
                // a living snail.
                if (self.grasps[0] == null && !self.justClicked && !self.dead && spearSnailData.boptimer > 0)
                {
                    AbstractSpear abstractSpear = new AbstractSpear(self.room.world, null, self.abstractCreature.pos, self.room.game.GetNewID(), false);

                    
                        // Under More Slugcats, a Sofanthiel story session in region "DS" makes the
                        // spear explosive.
                        if (ModManager.MSC && self.room.game.IsStorySession && self.room.game.GetStorySession.saveStateNumber == MoreSlugcatsEnums.SlugcatStatsName.Sofanthiel && self.room.world.region != null && self.room.world.region.name == "DS")
                        {
                           
                            abstractSpear.explosive = true;
                        }
                   
                
                    // Realizes the spear, adds it to the room's entities, then sets the needle
                    // type from speartype, records the snail as creator and sets poison to 1 on
                    // the spear's attached data.
                    abstractSpear.RealizeInRoom();
                    self.room.abstractRoom.AddEntity(abstractSpear);
                    (abstractSpear.realizedObject as Spear).Spear_makeNeedle(((spearSnailData.speartype % 3 + 1)), true);
                    (abstractSpear.realizedObject as Spear).GetSpearData().creator = self;
                    (abstractSpear.realizedObject as Spear).GetSpearData().poisonAmount = 1;

                    if (self.shellColor[1].grayscale < self.shellColor[0].grayscale)
                    {
                        (abstractSpear.realizedObject as Spear).GetSpearData().spearGradient = self.shellColor[0];
                        (abstractSpear.realizedObject as Spear).GetSpearData().spearColor = self.shellColor[0];
                    }
                    else
                    {
                        (abstractSpear.realizedObject as Spear).GetSpearData().spearGradient = self.shellColor[1];
                        (abstractSpear.realizedObject as Spear).GetSpearData().spearColor = self.shellColor[1];
                    }
                    // The snail takes the spear in grasp 0 as an unshareable grab.
                    self.Grab(abstractSpear.realizedObject as Spear, 0, self.mainBodyChunkIndex, Creature.Grasp.Shareability.CanNotShare, 0f, false, true);


                }
                if (self.grasps[0] != null)
                {
                    // Runs every tick while anything is held, keeping the spear glued to the body.
                    holding(self, self.grasps[0].grabbed as Spear);

                }
                var angle = Custom.VecToDeg(self.bodyChunks[1].Rotation);
                // Maps negative angles into 0 to 360; for example, -90 becomes 270.
                if (angle < 0f) angle = angle + 180f + 180f;
                // shelldown is only refreshed outside aiming, so it stays fixed for a whole bop.
                if (spearSnailData.boptimer == 0)
                    {
                        if (angle > 135f && angle < 225f) spearSnailData.shelldown = true;
                        else spearSnailData.shelldown = false;
                                

                    }

              
                if (spearSnailData.boptimer > 0)
                {
                    // Aiming freezes AI movement and pins suckPoint to the point saved by Click.
                    self.AI.move = false;
                    spearSnailData.boptimer--;
                    self.suckPoint = spearSnailData.superSuck;
                    // Gives (±1, 0) for the horizontal side of the aim, or a zero vector when
                    // throwDir.x is 0, and then no push is applied. The push direction flips with
                    // shelldown.
                    Vector2 normal = new Vector2(spearSnailData.throwDir.x, 0).normalized;
                    Vector2 dir = Custom.DegToVec(RXUtils.GetAngle(self.bodyChunks[1].Rotation));
                    dir *= normal.x;
                    if (spearSnailData.shelldown) self.bodyChunks[1].vel += dir * 1f;
                    else self.bodyChunks[1].vel -= dir * 1f;
                    // Shoots along the stored aim once the back chunk's raw angle is within 20
                    // degrees of it and ticks remain. After the decrement, boptimer is at most 9
                    // here.
                    if (Custom.VecToDeg(self.bodyChunks[1].Rotation) + 20f >= Custom.VecToDeg(spearSnailData.throwDir) && Custom.VecToDeg(self.bodyChunks[1].Rotation) - 20f <= Custom.VecToDeg(spearSnailData.throwDir) && spearSnailData.boptimer != 10)
                    {
                        self.AI.move = false;
                        if (spearSnailData.boptimer > 0) ShootSpear(self, spearSnailData.throwDir);
                    }

                    else if (spearSnailData.boptimer <= 0)
                    {
                        self.AI.move = false;
                        // When the timer runs out unaligned, the spear goes along the back chunk's
                        // current heading instead.
                        ShootSpear(self, self.bodyChunks[1].Rotation);
                    }

                
                }
            // && binds tighter than ||. While the cooldown runs outside aiming, or when spearCount
            // is 0, each tick calms the snail, lets it move and clears its click state.
            if (spearSnailData.shotTimer > 0 && spearSnailData.boptimer <= 0 || spearSnailData.spearCount == 0)
            {
                spearSnailData.shotTimer--;
                self.AI.scared = 0f;
                self.AI.move = true;
                self.clickCounter = 0f;
                self.triggered = false;
                
            }
            if (spearSnailData.miniClickTimer > 0)
            {
                spearSnailData.miniClickTimer--;
            }
            // Once the snail moves with a partial, unlaunched spear, the charge is withdrawn. This
            // sets a 30-tick delay before MiniClick may charge again.
            if (self.AI.move && spearSnailData.spearProgress > 0 && spearSnailData.boptimer <= 0)
            {
                spearSnailData.spearProgress = 0;
                self.clickCounter = 0f;
                self.triggered = false;
                self.bloated = false;
                self.justClicked = false;
                spearSnailData.miniClickTimer = 30;
                self.room.PlaySound(MoreSlugcatsEnums.MSCSoundID.SM_Spear_Grab, self.mainBodyChunk.pos, 1f, 0.4f + UnityEngine.Random.value * 1f);

            }

         
            }
        }
        public void MiniClick(On.Snail.orig_MiniClick orig, Snail self)
        {
            if (self.Template.type == CustomTemplates.SpearSnail)
            {
                SpearSnailData spearSnailData = snailDataCWT.GetOrCreateValue(self);
                // Movement also blocks charging. The base MiniClick is never called for spear
                // snails.
                if (!(spearSnailData.shotTimer <= 0 && spearSnailData.miniClickTimer <= 0 && spearSnailData.spearCount != 0) || self.AI.move)//Cannot do anything if: Shot cooldown not done, mini click timer not done, already shot 3 times
                {
                    return;
                }
                // speartype is only rerolled when charging starts from zero, so one spear keeps
                // its look across stages.
                if (spearSnailData.spearProgress == 0) spearSnailData.speartype = Random.Range(0, 3); //This just 0 to 2
                if (spearSnailData.spearProgress < 3)
                {
                    self.room.PlaySound(MoreSlugcatsEnums.MSCSoundID.SM_Spear_Pull, self.mainBodyChunk.pos, 1f, 1f + UnityEngine.Random.value * 0.5f);
                    spearSnailData.spearProgress++;
                    // The cast gives a 10 to 20 tick pause between stages; for example, a value of
                    // 0.5 gives 15.
                    spearSnailData.miniClickTimer = (int)Mathf.Lerp(10, 20, Random.value);
                }

                else
                {
                    // At full charge, the hooked Click takes over. Clicked sends sub-3 progress
                    // back here, so the two never loop.
                    self.Click();
                }
            
            } else orig(self);
        }

        
       
        /// <summary>
        /// Points the held weapon opposite the body rotation, sets it clickCounter units back along
        /// that rotation and copies the body velocity.
        /// </summary>
        public void holding(Snail self, Spear spear)
        {

            (self.grasps[0].grabbed as Weapon).rotation = self.mainBodyChunk.Rotation * -1;
            Vector2 pos = self.mainBodyChunk.pos - self.mainBodyChunk.Rotation * self.clickCounter;
            self.grasps[0].grabbedChunk.pos = pos;
            self.grasps[0].grabbedChunk.vel = self.mainBodyChunk.vel;



        }
        public void ShootSpear(Snail self, Vector2 throwDir)
        {
            SpearSnailData spearSnailData = snailDataCWT.GetOrCreateValue(self);
            Vector2 snailTailTip = ((self.graphicsModule as SnailGraphics).tail as BodyPart).pos;
            if (self.grasps[0] != null && !self.dead && spearSnailData.spearCount != 0)
            {

                self.room.PlaySound(MoreSlugcatsEnums.MSCSoundID.SM_Spear_Grab, 0f, 1f, 0.5f + UnityEngine.Random.value * 1.5f);
                // Grasp 0 is assumed to hold a spear, since Update only ever grabs one.
                AbstractSpear abstractSpear = (AbstractSpear)self.grasps[0].grabbed.abstractPhysicalObject;
                Spear spear = (abstractSpear.realizedObject as Spear);            
                // Links spear and snail with an Umbilical seeded with the launch velocity, and
                // clears the needle's connection flag.
                spear.room.AddObject(new Umbilical(self.room, spear, self, throwDir * 30f));
                spear.spearmasterNeedle_hasConnection = false;
                self.grasps[0].grabbed.InitiateGraphicsModule();





              
                UnityEngine.Debug.Log("Throw dir: " + Custom.VecToDeg(throwDir).ToString());
                float angleFromHorizontalToThrowDir = Custom.VecToDeg(throwDir);
                // Angles within 45 degrees of 0 or 180 get a vertical throw direction (0, sign of
                // y); the rest get a horizontal one (sign of x, 0). For example, -30 becomes 330,
                // which is vertical.
                if (angleFromHorizontalToThrowDir < 0f) angleFromHorizontalToThrowDir = angleFromHorizontalToThrowDir + 180f + 180f;
                UnityEngine.Debug.Log("Spear snail throw dir: " + angleFromHorizontalToThrowDir.ToString());
                if (angleFromHorizontalToThrowDir > 135f && angleFromHorizontalToThrowDir < 225f || angleFromHorizontalToThrowDir < 45f || angleFromHorizontalToThrowDir > 315f)
                {
                    spear.Thrown(self, self.mainBodyChunk.pos + throwDir * 10f, self.mainBodyChunk.pos - throwDir * 10f, new IntVector2(0, (int)Mathf.Sign(throwDir.y)), 0.75f, self.evenUpdate);
                }
                else spear.Thrown(self, self.mainBodyChunk.pos + throwDir * 10f, self.mainBodyChunk.pos - throwDir * 10f, new IntVector2((int)Mathf.Sign(throwDir.x), 0), 0.75f, self.evenUpdate);
                // After Thrown, velocity is overwritten to 30 units along the aim and the rotation
                // is fixed to it.
                spear.firstChunk.vel = throwDir * 30f;
                spear.setRotation = throwDir;
                self.grasps[0].Release();
                // Zeroing boptimer ends the aiming phase in Update, and zeroing progress hides the
                // drawn spear.
                spearSnailData.spearProgress = 0;
                spearSnailData.boptimer = 0;
                   
            }           
            
        }

        /// <summary>
        /// Returns the DangerPos of the tracked creature with the highest unease above 0. If none
        /// exceeds 0, it falls back to the snail's own position.
        /// </summary>
        public Vector2 getTarget(Snail self)
        {
            Vector2 target = self.mainBodyChunk.pos;
            float highestCreatureUnease = 0;
            for (int i = 0; i < self.AI.tracker.CreaturesCount; i++)
            {
                Tracker.CreatureRepresentation crit = self.AI.tracker.GetRep(i);

                if (self.AI.CreatureUnease(crit.representedCreature) > highestCreatureUnease)
                {
                                                        
                highestCreatureUnease = self.AI.CreatureUnease(crit.representedCreature);
                    
                 target = crit.representedCreature.realizedCreature.DangerPos;
               
                }

            }
            
            
            return target;
        }
        public void Clicked(On.Snail.orig_Click orig, Snail self)
        { 
            if (self.Template.type == CustomTemplates.SpearSnail)
            {
                SpearSnailData spearSnailData = snailDataCWT.GetOrCreateValue(self);
                // Refuses during the trigger tick, while aiming, when dead, or when spearCount is
                // 0.
                if (!(self.triggerTicker <= 0 && spearSnailData.boptimer <= 0 && !self.dead) || spearSnailData.spearCount == 0)
                {
                    return;
                }
                if (!(spearSnailData.spearProgress == 3))
                {
                    self.MiniClick();
                    return;
                }


                // Aiming only starts when the room is on camera; otherwise the click still sets
                // the cooldown below but no bop begins.
                if (self.room.BeingViewed && !self.dead)
                {
                    Vector2 snailTailTip = ((self.graphicsModule as SnailGraphics).tail as BodyPart).pos;
                    Vector2 target = getTarget(self);
                    // Aims from the tail tip toward the chosen target as a unit vector.
                    Vector2 throwDir = Custom.DirVec(snailTailTip, target);
                    spearSnailData.throwDir = throwDir;

                    // Aiming needs a suck point, which is saved so Update can pin the snail to it
                    // for the 10 ticks.
                    if (self.suckPoint != null)
                    {
                        spearSnailData.boptimer = 10;
                        spearSnailData.superSuck = self.suckPoint.Value;

                    }
                    

                    
                   
                }
                
                self.clickCounter = 0f;
                
                // Cooldown falls between 60% and 100% of shotTimerMax, 240 to 400 ticks; for
                // example, a value of 0.5 gives 320.
                spearSnailData.shotTimer = (int)Mathf.Lerp(spearSnailData.shotTimerMax, spearSnailData.shotTimerMax * .6f, UnityEngine.Random.value);
                self.bloated = false;
                self.triggered = false;
                // Update's spear-spawning check requires this flag to be false.
                self.justClicked = true;

            }
            else
            {

                orig.Invoke(self);
            }
        }
        
    }
}
