using System;
using System.IO;
using System.Xml.Serialization;
using System.Xml.Schema;
#if UNITY_EDITOR
using UnityEditor;
#endif
using UnityEngine;

public class LevelConfig
{
    public struct Reward
    {
        public int ID;
        public float Chances;
        public int MinReward;
        public int MaxReward;
        public float LifeTime;
    }

    public struct Mission
    {
        public struct Enemy
        {
            public int ID;
            public int InitialQuantity;
            public float InitialTime;
            public int MaxEnemies;
            public float RespawnInterval;
            public int Life;
            public int Damage;
            public float RotationSpeed;
            public float AttackInterval;
            public float CriticalChance;
            public int MinCriticalDamage;
            public int MaxCriticalDamage;
            public float MinScale;
            public float MaxScale;
            public BehaviorGeneric BGeneric;
            public BehaviorShooter BShooter;
            public BehaviorFatZombie BFatZombie;
            public BehaviorBig BBig;
            public BehaviorGhost BGhost;

            public class BehaviorGeneric
            {
                public float AttackRadius;
                public float MinMoveSpeed;
                public float MaxMoveSpeed;
                public float MoveAcceleration;
            }

            public class BehaviorShooter
            {
                public float AttackRadius;
                public float MinMoveSpeed;
                public float MaxMoveSpeed;
                public float MoveAcceleration;
                public float ShootInterval;
            }

            public class BehaviorFatZombie
            {
                public float AttackRadius;
                public float MinMoveSpeed;
                public float MaxMoveSpeed;
                public float MoveAcceleration;
                public float DamageRadius;
                public float DamageDuration;
            }

            public class BehaviorBig
            {
                public float MinMoveSpeed;
                public float MaxMoveSpeed;
                public float MoveAcceleration;
                public float AttackRadius1;
                public float AttackRadius2;
                public float AttackRadius3;
                public float MinAttackInterval2;
                public float MaxAttackInterval2;
                public float MinAttackInterval3;
                public float MaxAttackInterval3;
                public int Damage2;
                public int Damage3;
                public float AttackRange2;
            }

            public class BehaviorGhost
            {         
                public float ChaseSpeed;
                public float ChaseAcceleration;
                public float BeginAttackRadius;
                public float WalkSpeed;
                public float WalkingRadius;
                public float WalkingTime;
                public float AttackingTime;
            }
        };

        public struct Boss
        {
            public int ID;
            public int Life;
            public Sarkon BossSarkon;
            public Ghoros BossGhoros;
            public Ornak BossOrnak;

            public class Sarkon
            {
                public const int Phases = 3;

                public float[] ChangeHoleInterval;
                public float CrawlTime;

                public float[] RegenerateBarrierTime;

                public float RadiusMeleeAttack;
                public int[] DamageMeleeAttack;

                public int[] DamageRangeAttack;
                public float SpeedRangeAttack;

                public int[] DamageAngryAttack;
                public float RadiusAngryAttack;

                public float[] MeleeAttackInterval;
                public float[] RangeAttackInterval;

                public int[] SkeletonBarrierLife;
                public float SkeletonBarrierRotationSpeed;
                
                public Sarkon()
                {
                    ChangeHoleInterval = new float[Phases];
                    RegenerateBarrierTime = new float[Phases];
                    DamageMeleeAttack = new int[Phases];
                    DamageRangeAttack = new int[Phases];
                    DamageAngryAttack = new int[Phases];
                    MeleeAttackInterval = new float[Phases];
                    RangeAttackInterval = new float[Phases];
                    SkeletonBarrierLife = new int[Phases];
                }
            }

            public class Ghoros
            {
                public Ghoros()
                {

                }
            }

            public class Ornak
            {
                public Ornak()
                {

                }
            }
        }

        public struct Crystal
        {
            public int ID;
            public int InitialQuantity;
            public float InitialTime;
            public int MaxCrystals;
            public float RespawnInterval;
            public float LifeTime;
        }

        public struct Item
        {
            public int ID;
            public int InitialQuantity;
            public float InitialTime;
            public int MaxItems;
            public float RespawnInterval;
            public float LifeTime;
        }

        public int PlayerLife;
        public float Time;
        public int TargetScore;
        public int TargetEnemies;
        public int MaxCrystals;
        public int MaxEnemies;
        public int MaxItems;
        public Crystal[] Crystals;
        public Item[] Items;
        public Enemy[] Enemies;
        public bool EnableBoss;
        public Boss LevelBoss;
    };

    public LevelConfig.Reward[] Rewards;
    public LevelConfig.Mission[] Missions;

    private const uint Header = 0x4746434C;   // LCFG
    private const uint CurrentVersion = 1;

    private const int ItemTypeCount = 52;
    private const int EnemyTypeCount = 39;

    public enum LoadResult {Success, NotAValidConfigFile, OlderVersion};

    public LevelConfig()
    {

    }

    public void SaveConfig(string FileName)
    {
        using (FileStream Stream = new FileStream(FileName, FileMode.Create, FileAccess.Write))
        {
            using (BinaryWriter Writer = new BinaryWriter(Stream))
            {
                Writer.Write(Header);
                Writer.Write(CurrentVersion);
                {
                    Writer.Write(Rewards.Length);
                    for (int i = 0; i < Rewards.Length; i++)
                    {
                        Writer.Write(Rewards[i].ID);
                        Writer.Write(Rewards[i].Chances);
                        Writer.Write(Rewards[i].MinReward);
                        Writer.Write(Rewards[i].MaxReward);
                        Writer.Write(Rewards[i].LifeTime);
                    }

                    Writer.Write(Missions.Length);
                    for (int i = 0; i < Missions.Length; i++)
                    {
                        Writer.Write(Missions[i].PlayerLife);
                        Writer.Write(Missions[i].Time);
                        Writer.Write(Missions[i].TargetScore);
                        Writer.Write(Missions[i].TargetEnemies);
                        Writer.Write(Missions[i].MaxCrystals);
                        Writer.Write(Missions[i].MaxEnemies);
                        Writer.Write(Missions[i].MaxItems);

                        Writer.Write(Missions[i].Crystals.Length);
                        for (int j = 0; j < Missions[i].Crystals.Length; j++)
                        {
                            Writer.Write(Missions[i].Crystals[j].ID);
                            Writer.Write(Missions[i].Crystals[j].InitialQuantity);
                            Writer.Write(Missions[i].Crystals[j].InitialTime);
                            Writer.Write(Missions[i].Crystals[j].MaxCrystals);
                            Writer.Write(Missions[i].Crystals[j].RespawnInterval);
                            Writer.Write(Missions[i].Crystals[j].LifeTime);
                        }

                        int Count = 0;
                        for (int j = 0; j < ItemTypeCount; ++j)
                            if (Missions[i].Items[j].MaxItems > 0)
                                ++Count;

                        Writer.Write(Count);
                        for (int j = 0; j < ItemTypeCount; j++)
                        {
                            if (Missions[i].Items[j].MaxItems > 0)
                            {
                                Writer.Write(Missions[i].Items[j].ID);
                                Writer.Write(Missions[i].Items[j].InitialQuantity);
                                Writer.Write(Missions[i].Items[j].InitialTime);
                                Writer.Write(Missions[i].Items[j].MaxItems);
                                Writer.Write(Missions[i].Items[j].RespawnInterval);
                                Writer.Write(Missions[i].Items[j].LifeTime);
                            }
                        }

                        Count = 0;
                        for (int j = 0; j < EnemyTypeCount; ++j)
                            if (Missions[i].Enemies[j].MaxEnemies > 0)
                                ++Count;

                        Writer.Write(Count);
                        for (int j = 0; j < EnemyTypeCount; j++)
                        {
                            if (Missions[i].Enemies[j].MaxEnemies > 0)
                            {
                                Writer.Write(Missions[i].Enemies[j].ID);
                                Writer.Write(Missions[i].Enemies[j].InitialQuantity);
                                Writer.Write(Missions[i].Enemies[j].InitialTime);
                                Writer.Write(Missions[i].Enemies[j].MaxEnemies);
                                Writer.Write(Missions[i].Enemies[j].RespawnInterval);
                                Writer.Write(Missions[i].Enemies[j].Life);
                                Writer.Write(Missions[i].Enemies[j].Damage);
                                Writer.Write(Missions[i].Enemies[j].RotationSpeed);
                                Writer.Write(Missions[i].Enemies[j].AttackInterval);
                                Writer.Write(Missions[i].Enemies[j].CriticalChance);
                                Writer.Write(Missions[i].Enemies[j].MinCriticalDamage);
                                Writer.Write(Missions[i].Enemies[j].MaxCriticalDamage);
                                Writer.Write(Missions[i].Enemies[j].MinScale);
                                Writer.Write(Missions[i].Enemies[j].MaxScale);

                                LevelConfig.BehaviorType Behavior = GetEnemyBehavior(GetEnemyFromID(Missions[i].Enemies[j].ID));
                                switch (Behavior)
                                {
                                    case LevelConfig.BehaviorType.Generic:
                                        {  
                                            Writer.Write(Missions[i].Enemies[j].BGeneric.AttackRadius);
                                            Writer.Write(Missions[i].Enemies[j].BGeneric.MinMoveSpeed);
                                            Writer.Write(Missions[i].Enemies[j].BGeneric.MaxMoveSpeed);
                                            Writer.Write(Missions[i].Enemies[j].BGeneric.MoveAcceleration);
                                        } break;

                                    case LevelConfig.BehaviorType.Shooter:
                                        {  
                                            Writer.Write(Missions[i].Enemies[j].BShooter.AttackRadius);
                                            Writer.Write(Missions[i].Enemies[j].BShooter.MinMoveSpeed);
                                            Writer.Write(Missions[i].Enemies[j].BShooter.MaxMoveSpeed);
                                            Writer.Write(Missions[i].Enemies[j].BShooter.MoveAcceleration);
                                            Writer.Write(Missions[i].Enemies[j].BShooter.ShootInterval);
                                        } break;

                                    case LevelConfig.BehaviorType.FatZombie:
                                        {  
                                            Writer.Write(Missions[i].Enemies[j].BFatZombie.AttackRadius);
                                            Writer.Write(Missions[i].Enemies[j].BFatZombie.MinMoveSpeed);
                                            Writer.Write(Missions[i].Enemies[j].BFatZombie.MaxMoveSpeed);
                                            Writer.Write(Missions[i].Enemies[j].BFatZombie.MoveAcceleration);
                                            Writer.Write(Missions[i].Enemies[j].BFatZombie.DamageRadius);
                                            Writer.Write(Missions[i].Enemies[j].BFatZombie.DamageDuration);
                                        } break;

                                    case LevelConfig.BehaviorType.Big:
                                        {  
                                            Writer.Write(Missions[i].Enemies[j].BBig.MinMoveSpeed);
                                            Writer.Write(Missions[i].Enemies[j].BBig.MaxMoveSpeed);
                                            Writer.Write(Missions[i].Enemies[j].BBig.MoveAcceleration);
                                            Writer.Write(Missions[i].Enemies[j].BBig.AttackRadius1);
                                            Writer.Write(Missions[i].Enemies[j].BBig.AttackRadius2);
                                            Writer.Write(Missions[i].Enemies[j].BBig.AttackRadius3);
                                            Writer.Write(Missions[i].Enemies[j].BBig.MinAttackInterval2);
                                            Writer.Write(Missions[i].Enemies[j].BBig.MaxAttackInterval2);
                                            Writer.Write(Missions[i].Enemies[j].BBig.MinAttackInterval3);
                                            Writer.Write(Missions[i].Enemies[j].BBig.MaxAttackInterval3);
                                            Writer.Write(Missions[i].Enemies[j].BBig.Damage2);
                                            Writer.Write(Missions[i].Enemies[j].BBig.Damage3);
                                            Writer.Write(Missions[i].Enemies[j].BBig.AttackRange2);
                                        } break;

                                    case LevelConfig.BehaviorType.Ghost:
                                        {  
                                            Writer.Write(Missions[i].Enemies[j].BGhost.ChaseSpeed);
                                            Writer.Write(Missions[i].Enemies[j].BGhost.ChaseAcceleration);
                                            Writer.Write(Missions[i].Enemies[j].BGhost.BeginAttackRadius);
                                            Writer.Write(Missions[i].Enemies[j].BGhost.WalkSpeed);
                                            Writer.Write(Missions[i].Enemies[j].BGhost.WalkingRadius);
                                            Writer.Write(Missions[i].Enemies[j].BGhost.WalkingTime);
                                            Writer.Write(Missions[i].Enemies[j].BGhost.AttackingTime);
                                        } break;

                                    default:
                                        break;
                                }
                            }
                        }

                        Writer.Write(Missions[i].EnableBoss);
                        if (Missions[i].EnableBoss)
                        {
                            Writer.Write(Missions[i].LevelBoss.ID);
                            switch (GetBossFromID(Missions[i].LevelBoss.ID))
                            {
                                case CEnemyManager.BOSS_TYPE.TYPE_SARKON:
                                    {
                                        for (int j = 0; j < Mission.Boss.Sarkon.Phases; ++j)
                                            Writer.Write(Missions[i].LevelBoss.BossSarkon.ChangeHoleInterval[j]);

                                        Writer.Write(Missions[i].LevelBoss.BossSarkon.CrawlTime);

                                        for (int j = 0; j < Mission.Boss.Sarkon.Phases; ++j)
                                            Writer.Write(Missions[i].LevelBoss.BossSarkon.RegenerateBarrierTime[j]);

                                        Writer.Write(Missions[i].LevelBoss.BossSarkon.RadiusMeleeAttack);

                                        for (int j = 0; j < Mission.Boss.Sarkon.Phases; ++j)
                                            Writer.Write(Missions[i].LevelBoss.BossSarkon.DamageMeleeAttack[j]);

                                        for (int j = 0; j < Mission.Boss.Sarkon.Phases; ++j)
                                            Writer.Write(Missions[i].LevelBoss.BossSarkon.DamageRangeAttack[j]);
                                        Writer.Write(Missions[i].LevelBoss.BossSarkon.SpeedRangeAttack);

                                        for (int j = 0; j < Mission.Boss.Sarkon.Phases; ++j)
                                            Writer.Write(Missions[i].LevelBoss.BossSarkon.DamageAngryAttack[j]);
                                        Writer.Write(Missions[i].LevelBoss.BossSarkon.RadiusAngryAttack);

                                        for (int j = 0; j < Mission.Boss.Sarkon.Phases; ++j)
                                            Writer.Write(Missions[i].LevelBoss.BossSarkon.MeleeAttackInterval[j]);

                                        for (int j = 0; j < Mission.Boss.Sarkon.Phases; ++j)
                                            Writer.Write(Missions[i].LevelBoss.BossSarkon.RangeAttackInterval[j]);

                                        for (int j = 0; j < Mission.Boss.Sarkon.Phases; ++j)
                                            Writer.Write(Missions[i].LevelBoss.BossSarkon.SkeletonBarrierLife[j]);
                                        Writer.Write(Missions[i].LevelBoss.BossSarkon.SkeletonBarrierRotationSpeed);
                                    }
                                    break;

                                case CEnemyManager.BOSS_TYPE.TYPE_GHOROS:
                                    {

                                    }
                                    break;

                                case CEnemyManager.BOSS_TYPE.TYPE_ORNAK:
                                    {

                                    }
                                    break;
                            }
                        }
                    }
                }
            }
        }
    }

    public LoadResult LoadConfig(string FileName)
    {
        {
            TextAsset ResourceFile = Resources.Load(FileName) as TextAsset;
            using (Stream file = new MemoryStream(ResourceFile.bytes))
            {
                using (BinaryReader Reader = new BinaryReader(file))
                {
                    if (Reader.ReadUInt32() != Header)
                        return LoadResult.NotAValidConfigFile;

                    if (Reader.ReadUInt32() != CurrentVersion)
                        return LoadResult.OlderVersion;

                    Rewards = new LevelConfig.Reward[Reader.ReadInt32()];
                    for (int i = 0; i < Rewards.Length; i++)
                    {
                        Rewards[i].ID = Reader.ReadInt32();
                        Rewards[i].Chances = Reader.ReadSingle();
                        Rewards[i].MinReward = Reader.ReadInt32();
                        Rewards[i].MaxReward = Reader.ReadInt32();
                        Rewards[i].LifeTime = Reader.ReadSingle();
                    }

                    Missions = new LevelConfig.Mission[Reader.ReadInt32()];
                    for (int i = 0; i < Missions.Length; i++)
                    {
                        Missions[i].PlayerLife = Reader.ReadInt32();
                        Missions[i].Time = Reader.ReadSingle();
                        Missions[i].TargetScore = Reader.ReadInt32();
                        Missions[i].TargetEnemies = Reader.ReadInt32();
                        Missions[i].MaxCrystals = Reader.ReadInt32();
                        Missions[i].MaxEnemies = Reader.ReadInt32();
                        Missions[i].MaxItems = Reader.ReadInt32();

                        Missions[i].Crystals = new LevelConfig.Mission.Crystal[Reader.ReadInt32()];
                        for (int j = 0; j < Missions[i].Crystals.Length; j++)
                        {
                            Missions[i].Crystals[j].ID = Reader.ReadInt32();
                            Missions[i].Crystals[j].InitialQuantity = Reader.ReadInt32();
                            Missions[i].Crystals[j].InitialTime = Reader.ReadSingle();
                            Missions[i].Crystals[j].MaxCrystals = Reader.ReadInt32();
                            Missions[i].Crystals[j].RespawnInterval = Reader.ReadSingle();
                            Missions[i].Crystals[j].LifeTime = Reader.ReadSingle();
                        }

                        Missions[i].Items = new LevelConfig.Mission.Item[ItemTypeCount];
                        int Count = Reader.ReadInt32();
                        for (int j = 0; j < Count; j++)
                        {
                            int ID = Reader.ReadInt32();
                            int Index = (int)GetItemFromID(ID);

                            Missions[i].Items[Index].ID = ID;
                            Missions[i].Items[Index].InitialQuantity = Reader.ReadInt32();
                            Missions[i].Items[Index].InitialTime = Reader.ReadSingle();
                            Missions[i].Items[Index].MaxItems = Reader.ReadInt32();
                            Missions[i].Items[Index].RespawnInterval = Reader.ReadSingle();
                            Missions[i].Items[Index].LifeTime = Reader.ReadSingle();
                        }

                        Missions[i].Enemies = new LevelConfig.Mission.Enemy[EnemyTypeCount];
                        for (int j = Reader.ReadInt32(), k = 0; k < j; k++)
                        {
                            int ID = Reader.ReadInt32();
                            int Index = (int)GetEnemyFromID(ID);

                            Missions[i].Enemies[Index].ID = ID;
                            Missions[i].Enemies[Index].InitialQuantity = Reader.ReadInt32();
                            Missions[i].Enemies[Index].InitialTime = Reader.ReadSingle();
                            Missions[i].Enemies[Index].MaxEnemies = Reader.ReadInt32();
                            Missions[i].Enemies[Index].RespawnInterval = Reader.ReadSingle();
                            Missions[i].Enemies[Index].Life = Reader.ReadInt32();
                            Missions[i].Enemies[Index].Damage = Reader.ReadInt32();
                            Missions[i].Enemies[Index].RotationSpeed = Reader.ReadSingle();
                            Missions[i].Enemies[Index].AttackInterval = Reader.ReadSingle();
                            Missions[i].Enemies[Index].CriticalChance = Reader.ReadSingle();
                            Missions[i].Enemies[Index].MinCriticalDamage = Reader.ReadInt32();
                            Missions[i].Enemies[Index].MaxCriticalDamage = Reader.ReadInt32();
                            Missions[i].Enemies[Index].MinScale = Reader.ReadSingle();
                            Missions[i].Enemies[Index].MaxScale = Reader.ReadSingle();

                            LevelConfig.BehaviorType Behavior = GetEnemyBehavior(GetEnemyFromID(Missions[i].Enemies[Index].ID));
                            switch (Behavior)
                            {
                                case LevelConfig.BehaviorType.Generic:
                                    {
                                        Missions[i].Enemies[Index].BGeneric = new LevelConfig.Mission.Enemy.BehaviorGeneric();
                                        Missions[i].Enemies[Index].BGeneric.AttackRadius = Reader.ReadSingle();
                                        Missions[i].Enemies[Index].BGeneric.MinMoveSpeed = Reader.ReadSingle();
                                        Missions[i].Enemies[Index].BGeneric.MaxMoveSpeed = Reader.ReadSingle();
                                        Missions[i].Enemies[Index].BGeneric.MoveAcceleration = Reader.ReadSingle();
                                    } break;

                                case LevelConfig.BehaviorType.Shooter:
                                    {
                                        Missions[i].Enemies[Index].BShooter = new LevelConfig.Mission.Enemy.BehaviorShooter();
                                        Missions[i].Enemies[Index].BShooter.AttackRadius = Reader.ReadSingle();
                                        Missions[i].Enemies[Index].BShooter.MinMoveSpeed = Reader.ReadSingle();
                                        Missions[i].Enemies[Index].BShooter.MaxMoveSpeed = Reader.ReadSingle();
                                        Missions[i].Enemies[Index].BShooter.MoveAcceleration = Reader.ReadSingle();
                                        Missions[i].Enemies[Index].BShooter.ShootInterval = Reader.ReadSingle();
                                    } break;

                                case LevelConfig.BehaviorType.FatZombie:
                                    {
                                        Missions[i].Enemies[Index].BFatZombie = new LevelConfig.Mission.Enemy.BehaviorFatZombie();
                                        Missions[i].Enemies[Index].BFatZombie.AttackRadius = Reader.ReadSingle();
                                        Missions[i].Enemies[Index].BFatZombie.MinMoveSpeed = Reader.ReadSingle();
                                        Missions[i].Enemies[Index].BFatZombie.MaxMoveSpeed = Reader.ReadSingle();
                                        Missions[i].Enemies[Index].BFatZombie.MoveAcceleration = Reader.ReadSingle();
                                        Missions[i].Enemies[Index].BFatZombie.DamageRadius = Reader.ReadSingle();
                                        Missions[i].Enemies[Index].BFatZombie.DamageDuration = Reader.ReadSingle();
                                    } break;

                                case LevelConfig.BehaviorType.Big:
                                    {
                                        Missions[i].Enemies[Index].BBig = new LevelConfig.Mission.Enemy.BehaviorBig();
                                        Missions[i].Enemies[Index].BBig.MinMoveSpeed = Reader.ReadSingle();
                                        Missions[i].Enemies[Index].BBig.MaxMoveSpeed = Reader.ReadSingle();
                                        Missions[i].Enemies[Index].BBig.MoveAcceleration = Reader.ReadSingle();
                                        Missions[i].Enemies[Index].BBig.AttackRadius1 = Reader.ReadSingle();
                                        Missions[i].Enemies[Index].BBig.AttackRadius2 = Reader.ReadSingle();
                                        Missions[i].Enemies[Index].BBig.AttackRadius3 = Reader.ReadSingle();
                                        Missions[i].Enemies[Index].BBig.MinAttackInterval2 = Reader.ReadSingle();
                                        Missions[i].Enemies[Index].BBig.MaxAttackInterval2 = Reader.ReadSingle();
                                        Missions[i].Enemies[Index].BBig.MinAttackInterval3 = Reader.ReadSingle();
                                        Missions[i].Enemies[Index].BBig.MaxAttackInterval3 = Reader.ReadSingle();
                                        Missions[i].Enemies[Index].BBig.Damage2 = Reader.ReadInt32();
                                        Missions[i].Enemies[Index].BBig.Damage3 = Reader.ReadInt32();
                                        Missions[i].Enemies[Index].BBig.AttackRange2 = Reader.ReadSingle();
                                    } break;

                                case LevelConfig.BehaviorType.Ghost:
                                    {
                                        Missions[i].Enemies[Index].BGhost = new LevelConfig.Mission.Enemy.BehaviorGhost();
                                        Missions[i].Enemies[Index].BGhost.ChaseSpeed = Reader.ReadSingle();
                                        Missions[i].Enemies[Index].BGhost.ChaseAcceleration = Reader.ReadSingle();
                                        Missions[i].Enemies[Index].BGhost.BeginAttackRadius = Reader.ReadSingle();
                                        Missions[i].Enemies[Index].BGhost.WalkSpeed = Reader.ReadSingle();
                                        Missions[i].Enemies[Index].BGhost.WalkingRadius = Reader.ReadSingle();
                                        Missions[i].Enemies[Index].BGhost.WalkingTime = Reader.ReadSingle();
                                        Missions[i].Enemies[Index].BGhost.AttackingTime = Reader.ReadSingle();
                                    } break;

                                default:
                                    break;
                            }
                        }

                        Missions[i].EnableBoss = Reader.ReadBoolean();
                        if (Missions[i].EnableBoss)
                        {
                            Missions[i].LevelBoss.ID = Reader.ReadInt32();
                            switch (GetBossFromID(Missions[i].LevelBoss.ID))
                            {
                                case CEnemyManager.BOSS_TYPE.TYPE_SARKON:
                                    {
                                        Missions[i].LevelBoss.BossSarkon = new LevelConfig.Mission.Boss.Sarkon();
                                        for (int j = 0; j < Mission.Boss.Sarkon.Phases; ++j)
                                            Missions[i].LevelBoss.BossSarkon.ChangeHoleInterval[j] = Reader.ReadSingle();

                                        Missions[i].LevelBoss.BossSarkon.CrawlTime = Reader.ReadSingle();

                                        for (int j = 0; j < Mission.Boss.Sarkon.Phases; ++j)
                                            Missions[i].LevelBoss.BossSarkon.RegenerateBarrierTime[j] = Reader.ReadSingle();

                                        Missions[i].LevelBoss.BossSarkon.RadiusMeleeAttack = Reader.ReadSingle();

                                        for (int j = 0; j < Mission.Boss.Sarkon.Phases; ++j)
                                            Missions[i].LevelBoss.BossSarkon.DamageMeleeAttack[j] = Reader.ReadInt32();

                                        for (int j = 0; j < Mission.Boss.Sarkon.Phases; ++j)
                                            Missions[i].LevelBoss.BossSarkon.DamageRangeAttack[j] = Reader.ReadInt32();
                                        Missions[i].LevelBoss.BossSarkon.SpeedRangeAttack = Reader.ReadSingle();

                                        for (int j = 0; j < Mission.Boss.Sarkon.Phases; ++j)
                                            Missions[i].LevelBoss.BossSarkon.DamageAngryAttack[j] = Reader.ReadInt32();
                                        Missions[i].LevelBoss.BossSarkon.RadiusAngryAttack = Reader.ReadSingle();

                                        for (int j = 0; j < Mission.Boss.Sarkon.Phases; ++j)
                                            Missions[i].LevelBoss.BossSarkon.MeleeAttackInterval[j] = Reader.ReadSingle();

                                        for (int j = 0; j < Mission.Boss.Sarkon.Phases; ++j)
                                            Missions[i].LevelBoss.BossSarkon.RangeAttackInterval[j] = Reader.ReadSingle();

                                        for (int j = 0; j < Mission.Boss.Sarkon.Phases; ++j)
                                            Missions[i].LevelBoss.BossSarkon.SkeletonBarrierLife[j] = Reader.ReadInt32();
                                        Missions[i].LevelBoss.BossSarkon.SkeletonBarrierRotationSpeed = Reader.ReadSingle();
                                    }
                                    break;

                                case CEnemyManager.BOSS_TYPE.TYPE_GHOROS:
                                    {

                                    }
                                    break;

                                case CEnemyManager.BOSS_TYPE.TYPE_ORNAK:
                                    {

                                    }
                                    break;
                            }
                        }
                    }
                }
            }
        }

        return LevelConfig.LoadResult.Success;
    }

    public int GetRewardID(CItemManager.REWARD_TYPE Reward)
    {
        switch (Reward)
        {
            case CItemManager.REWARD_TYPE.TYPE_COIN:
                return 0x4E494F43;

            case CItemManager.REWARD_TYPE.TYPE_AMMO:
                return 0x4F4D4D41;

            default:
                throw new NotImplementedException("LevelConfig: Reward not implemented: " + Reward.ToString());
        }
    }

    public int GetCrystalID(CItemManager.CRYSTAL_TYPE Crystal)
    {
        switch (Crystal)
        {
            case CItemManager.CRYSTAL_TYPE.TYPE_ONLY:
                return 0x4C4E4F43;  // CONL

            case CItemManager.CRYSTAL_TYPE.TYPE_GROUP1:
                return 0x31504743;  // CGP1

            case CItemManager.CRYSTAL_TYPE.TYPE_GROUP2:
                return 0x32504743;  // CGP2

            case CItemManager.CRYSTAL_TYPE.TYPE_GROUP3:
                return 0x33504743;  // CGP3

            default:
                throw new NotImplementedException("LevelConfig: Crystal not implemented: " + Crystal.ToString());
        }
    }

    public int GetItemID(CItemManager.ITEM_TYPE Item)
    {
        switch (Item)
        {
            case CItemManager.ITEM_TYPE.TYPE_CONFUSION_POTION:
                return 0x4E544F50;  // POTN

            case CItemManager.ITEM_TYPE.TYPE_INVISIBILITY_POTION:
                return 0x48544544;  // DETH

            case CItemManager.ITEM_TYPE.TYPE_GROW_UP:
                return 0x50555747;  // GWUP

            case CItemManager.ITEM_TYPE.TYPE_GROW_DOWN:
                return 0x4E445747;  // GWDN

            case CItemManager.ITEM_TYPE.TYPE_HOURGLASS:
                return 0x31534748;  // HGS1

            case CItemManager.ITEM_TYPE.TYPE_HOURGLASS2:
                return 0x32534748;  // HGS2

            case CItemManager.ITEM_TYPE.TYPE_THUNDER:
                return 0x524C4C4B;  // KLLR

            case CItemManager.ITEM_TYPE.TYPE_OPTION1:
                return 0x314E504F;  // OPN1

            case CItemManager.ITEM_TYPE.TYPE_OPTION2:
                return 0x324E504F;  // OPN2

            case CItemManager.ITEM_TYPE.TYPE_OPTION3:
                return 0x334E504F;  // OPN3

            case CItemManager.ITEM_TYPE.TYPE_SACREDDRAGON:
                return 0x4E474453;  // SDGN

            case CItemManager.ITEM_TYPE.TYPE_FLUTE:
                return 0x54554C46;  // FLUT

            case CItemManager.ITEM_TYPE.TYPE_RUNE_ICE:
                return 0x45434952;  // RICE

            case CItemManager.ITEM_TYPE.TYPE_RUNE_FIRE:
                return 0x52494652;  // RFIR

            case CItemManager.ITEM_TYPE.TYPE_HEART:
                return 0x31545248;  // HRT1

            case CItemManager.ITEM_TYPE.TYPE_HEART2:
                return 0x32545248;  // HRT2

            case CItemManager.ITEM_TYPE.TYPE_SPEED_BOOTS:
                return 0x44455053;  // SPED

            case CItemManager.ITEM_TYPE.TYPE_SKELETON:
                return 0x4E544B53;  // SKTN

            case CItemManager.ITEM_TYPE.TYPE_JUMP:
                return 0x504D554A;  // JUMP

            case CItemManager.ITEM_TYPE.TYPE_DOUBLE_JUMP:
                return 0x504D4A44;  // DJMP

            case CItemManager.ITEM_TYPE.TYPE_ODIN:
                return 0x4E49444F;  // ODIN

            case CItemManager.ITEM_TYPE.TYPE_SHOOT1:
                return 0x31305453;  // ST01

            case CItemManager.ITEM_TYPE.TYPE_SHOOT2:
                return 0x32305453;  // ST02

            case CItemManager.ITEM_TYPE.TYPE_SHOOT3:
                return 0x33305453;  // ST03

            case CItemManager.ITEM_TYPE.TYPE_SHOOT4:
                return 0x34305453;  // ST04

            case CItemManager.ITEM_TYPE.TYPE_SHOOT5:
                return 0x35305453;  // ST05

            case CItemManager.ITEM_TYPE.TYPE_SHOOT6:
                return 0x36305453;  // ST06

            case CItemManager.ITEM_TYPE.TYPE_SHOOT7:
                return 0x37305453;  // ST07

            case CItemManager.ITEM_TYPE.TYPE_SHOOT8:
                return 0x38305453;  // ST08

            case CItemManager.ITEM_TYPE.TYPE_SHOOT9:
                return 0x39305453;  // ST09

            case CItemManager.ITEM_TYPE.TYPE_SHOOT10:
                return 0x30315453;  // ST10

            case CItemManager.ITEM_TYPE.TYPE_SHOOT11:
                return 0x31315453;  // ST11

            case CItemManager.ITEM_TYPE.TYPE_SHOOT12:
                return 0x32315453;  // ST12

            case CItemManager.ITEM_TYPE.TYPE_SHOOT13:
                return 0x33315453;  // ST13

            case CItemManager.ITEM_TYPE.TYPE_SHOOT14:
                return 0x34315453;  // ST14

            case CItemManager.ITEM_TYPE.TYPE_SHOOT15:
                return 0x35315453;  // ST15

            case CItemManager.ITEM_TYPE.TYPE_SHOOT16:
                return 0x36315453;  // ST16

            case CItemManager.ITEM_TYPE.TYPE_SHOOT17:
                return 0x37315453;  // ST17

            case CItemManager.ITEM_TYPE.TYPE_SHOOT18:
                return 0x38315453;  // ST18

            case CItemManager.ITEM_TYPE.TYPE_SHOOT19:
                return 0x39315453;  // ST19

            case CItemManager.ITEM_TYPE.TYPE_SHOOT20:
                return 0x30325453;  // ST20

            case CItemManager.ITEM_TYPE.TYPE_TREE:
                return 0x45455254;  // TREE

            case CItemManager.ITEM_TYPE.TYPE_BOMB:
                return 0x424D4F42;  // BOMB

            case CItemManager.ITEM_TYPE.TYPE_MEAT:
                return 0x5441454D;  // MEAT

            case CItemManager.ITEM_TYPE.TYPE_ENERGY1:
                return 0x3147524E;  // NRG1

            case CItemManager.ITEM_TYPE.TYPE_DYNAMITE:
                return 0x31544E54;  // TNT1

            case CItemManager.ITEM_TYPE.TYPE_DYNAMITE2:
                return 0x32544E54;  // TNT2

            case CItemManager.ITEM_TYPE.TYPE_SHIELD1:
                return 0x31444853;  // SHD1

            case CItemManager.ITEM_TYPE.TYPE_SHIELD2:
                return 0x32444853;  // SHD2

            case CItemManager.ITEM_TYPE.TYPE_SHIELD3:
                return 0x33444853;  // SHD3

            default:
                throw new NotImplementedException("LevelConfig: Item not implemented: " + Item.ToString());
        }
    }

    public CItemManager.ITEM_TYPE GetItemFromID(int ID)
    {
        switch (ID)
        {
            case 0x4E544F50:
                return (CItemManager.ITEM_TYPE.TYPE_CONFUSION_POTION);

            case 0x48544544:
                return (CItemManager.ITEM_TYPE.TYPE_INVISIBILITY_POTION);

            case 0x50555747:
                return (CItemManager.ITEM_TYPE.TYPE_GROW_UP);

            case 0x4E445747:
                return (CItemManager.ITEM_TYPE.TYPE_GROW_DOWN);

            case 0x31534748:
                return (CItemManager.ITEM_TYPE.TYPE_HOURGLASS);

            case 0x32534748:
                return (CItemManager.ITEM_TYPE.TYPE_HOURGLASS2);

            case 0x524C4C4B:
                return (CItemManager.ITEM_TYPE.TYPE_THUNDER);

            case 0x314E504F:
                return (CItemManager.ITEM_TYPE.TYPE_OPTION1);

            case 0x324E504F:
                return (CItemManager.ITEM_TYPE.TYPE_OPTION2);

            case 0x334E504F:
                return (CItemManager.ITEM_TYPE.TYPE_OPTION3);

            case 0x4E474453:
                return (CItemManager.ITEM_TYPE.TYPE_SACREDDRAGON);

            case 0x54554C46:
                return (CItemManager.ITEM_TYPE.TYPE_FLUTE);

            case 0x45434952:
                return (CItemManager.ITEM_TYPE.TYPE_RUNE_ICE);

            case 0x52494652:
                return (CItemManager.ITEM_TYPE.TYPE_RUNE_FIRE);

            case 0x31545248:
                return (CItemManager.ITEM_TYPE.TYPE_HEART);

            case 0x32545248:
                return (CItemManager.ITEM_TYPE.TYPE_HEART2);

            case 0x44455053:
                return (CItemManager.ITEM_TYPE.TYPE_SPEED_BOOTS);

            case 0x4E544B53:
                return (CItemManager.ITEM_TYPE.TYPE_SKELETON);

            case 0x504D554A:
                return (CItemManager.ITEM_TYPE.TYPE_JUMP);

            case 0x504D4A44:
                return (CItemManager.ITEM_TYPE.TYPE_DOUBLE_JUMP);

            case 0x4E49444F:
                return (CItemManager.ITEM_TYPE.TYPE_ODIN);

            case 0x31305453:
                return (CItemManager.ITEM_TYPE.TYPE_SHOOT1);

            case 0x32305453:
                return (CItemManager.ITEM_TYPE.TYPE_SHOOT2);

            case 0x33305453:
                return (CItemManager.ITEM_TYPE.TYPE_SHOOT3);

            case 0x34305453:
                return (CItemManager.ITEM_TYPE.TYPE_SHOOT4);

            case 0x35305453:
                return (CItemManager.ITEM_TYPE.TYPE_SHOOT5);

            case 0x36305453:
                return (CItemManager.ITEM_TYPE.TYPE_SHOOT6);

            case 0x37305453:
                return (CItemManager.ITEM_TYPE.TYPE_SHOOT7);

            case 0x38305453:
                return (CItemManager.ITEM_TYPE.TYPE_SHOOT8);

            case 0x39305453:
                return (CItemManager.ITEM_TYPE.TYPE_SHOOT9);

            case 0x30315453:
                return (CItemManager.ITEM_TYPE.TYPE_SHOOT10);

            case 0x31315453:
                return (CItemManager.ITEM_TYPE.TYPE_SHOOT11);

            case 0x32315453:
                return (CItemManager.ITEM_TYPE.TYPE_SHOOT12);

            case 0x33315453:
                return (CItemManager.ITEM_TYPE.TYPE_SHOOT13);

            case 0x34315453:
                return (CItemManager.ITEM_TYPE.TYPE_SHOOT14);

            case 0x35315453:
                return (CItemManager.ITEM_TYPE.TYPE_SHOOT15);

            case 0x36315453:
                return (CItemManager.ITEM_TYPE.TYPE_SHOOT16);

            case 0x37315453:
                return (CItemManager.ITEM_TYPE.TYPE_SHOOT17);

            case 0x38315453:
                return (CItemManager.ITEM_TYPE.TYPE_SHOOT18);

            case 0x39315453:
                return (CItemManager.ITEM_TYPE.TYPE_SHOOT19);

            case 0x30325453:
                return (CItemManager.ITEM_TYPE.TYPE_SHOOT20);

            case 0x45455254:
                return (CItemManager.ITEM_TYPE.TYPE_TREE);

            case 0x424D4F42:
                return (CItemManager.ITEM_TYPE.TYPE_BOMB);

            case 0x5441454D:
                return (CItemManager.ITEM_TYPE.TYPE_MEAT);

            case 0x3147524E:
                return (CItemManager.ITEM_TYPE.TYPE_ENERGY1);

            case 0x31544E54:
                return (CItemManager.ITEM_TYPE.TYPE_DYNAMITE);

            case 0x32544E54:
                return (CItemManager.ITEM_TYPE.TYPE_DYNAMITE2);

            case 0x31444853:
                return (CItemManager.ITEM_TYPE.TYPE_SHIELD1);

            case 0x32444853:
                return (CItemManager.ITEM_TYPE.TYPE_SHIELD2);

            case 0x33444853:
                return (CItemManager.ITEM_TYPE.TYPE_SHIELD3);

            default:
                throw new NotImplementedException("LevelConfig: Item ID not implemented: " + ID.ToString());
        }
    }

    public int GetEnemyID(CEnemyManager.ENEMY_TYPE Enemy)
    {
        switch (Enemy)
        {
            case CEnemyManager.ENEMY_TYPE.TYPE_SKELETON:
                return 0x314E4B53;  // SKN1

            case CEnemyManager.ENEMY_TYPE.TYPE_SKELETON_SHOOTER:
                return 0x324E4B53;  // SKN2

            case CEnemyManager.ENEMY_TYPE.TYPE_ZOMBIE:
                return 0x424D4F5A;  // ZOMB

            case CEnemyManager.ENEMY_TYPE.TYPE_TROLL:
                return 0x4C4F5254;  // TROL

            case CEnemyManager.ENEMY_TYPE.TYPE_GOBLIN:
                return 0x4E4C4247;  // GBLN

            case CEnemyManager.ENEMY_TYPE.TYPE_SERVANT:
                return 0x4E565253;  // SRVN

            case CEnemyManager.ENEMY_TYPE.TYPE_VAMPIREZOMBIE:
                return 0x424D5A56;  // VZMB

            case CEnemyManager.ENEMY_TYPE.TYPE_GNOME:
                return 0x4D4F4E47;  // GNOM

            case CEnemyManager.ENEMY_TYPE.TYPE_MINISPIDER:
                return 0x4450534D;  // MSPD

            case CEnemyManager.ENEMY_TYPE.TYPE_SPIDER:
                return 0x52445053;  // SPDR

            case CEnemyManager.ENEMY_TYPE.TYPE_BIG_BAT:
                return 0x54414242;  // BBAT

            case CEnemyManager.ENEMY_TYPE.TYPE_MINIDRAGONSHOOTER:
                return 0x5347444D;  // MDGS

            case CEnemyManager.ENEMY_TYPE.TYPE_GHOST_SHOOTER:
                return 0x53545347;  // GSTS

            case CEnemyManager.ENEMY_TYPE.TYPE_TROLL2:
                return 0x534C5254;  // TRLS

            case CEnemyManager.ENEMY_TYPE.TYPE_JOKER:
                return 0x524B4F4A;  // JOKR

            case CEnemyManager.ENEMY_TYPE.TYPE_FATZOMBIE:
                return 0x5A544146;  // FATZ

            case CEnemyManager.ENEMY_TYPE.TYPE_FATZOMBIE2:
                return 0x325A5446;  // FTZ2

            case CEnemyManager.ENEMY_TYPE.TYPE_GRAVEKEEPER:
                return 0x52504B47;  // GKPR

            case CEnemyManager.ENEMY_TYPE.TYPE_BIGTROLL:
                return 0x4C525442;  // BTRL

            case CEnemyManager.ENEMY_TYPE.TYPE_ARMOR:
                return 0x524D5241;  // ARMR

            case CEnemyManager.ENEMY_TYPE.TYPE_GHOST:
                return 0x54534847;  // GHST

            case CEnemyManager.ENEMY_TYPE.TYPE_MINIDRAGON:
                return 0x4E47444D;  // MDGN

            default:
                throw new System.NotImplementedException("LevelConfig: Enemy not implemented: " + Enemy.ToString());
        }
    }

    public CEnemyManager.ENEMY_TYPE GetEnemyFromID(int ID)
    {
        switch (ID)
        {
            case 0x314E4B53:
                return CEnemyManager.ENEMY_TYPE.TYPE_SKELETON;

            case 0x324E4B53:
                return CEnemyManager.ENEMY_TYPE.TYPE_SKELETON_SHOOTER;

            case 0x424D4F5A:
                return CEnemyManager.ENEMY_TYPE.TYPE_ZOMBIE;

            case 0x4C4F5254:
                return CEnemyManager.ENEMY_TYPE.TYPE_TROLL;

            case 0x4E4C4247:
                return CEnemyManager.ENEMY_TYPE.TYPE_GOBLIN;

            case 0x4E565253:
                return CEnemyManager.ENEMY_TYPE.TYPE_SERVANT;

            case 0x424D5A56:
                return CEnemyManager.ENEMY_TYPE.TYPE_VAMPIREZOMBIE;

            case 0x4D4F4E47:
                return CEnemyManager.ENEMY_TYPE.TYPE_GNOME;

            case 0x4450534D:
                return CEnemyManager.ENEMY_TYPE.TYPE_MINISPIDER;

            case 0x52445053:
                return CEnemyManager.ENEMY_TYPE.TYPE_SPIDER;

            case 0x54414242:
                return CEnemyManager.ENEMY_TYPE.TYPE_BIG_BAT;

            case 0x5347444D:
                return CEnemyManager.ENEMY_TYPE.TYPE_MINIDRAGONSHOOTER;

            case 0x53545347:
                return CEnemyManager.ENEMY_TYPE.TYPE_GHOST_SHOOTER;

            case 0x534C5254:
                return CEnemyManager.ENEMY_TYPE.TYPE_TROLL2;

            case 0x524B4F4A:
                return CEnemyManager.ENEMY_TYPE.TYPE_JOKER;

            case 0x5A544146:
                return CEnemyManager.ENEMY_TYPE.TYPE_FATZOMBIE;

            case 0x325A5446:
                return CEnemyManager.ENEMY_TYPE.TYPE_FATZOMBIE2;

            case 0x52504B47:
                return CEnemyManager.ENEMY_TYPE.TYPE_GRAVEKEEPER;

            case 0x4C525442:
                return CEnemyManager.ENEMY_TYPE.TYPE_BIGTROLL;

            case 0x524D5241:
                return CEnemyManager.ENEMY_TYPE.TYPE_ARMOR;

            case 0x54534847:
                return CEnemyManager.ENEMY_TYPE.TYPE_GHOST;

            case 0x4E47444D:
                return CEnemyManager.ENEMY_TYPE.TYPE_MINIDRAGON;

            default:
                throw new System.NotImplementedException("LevelConfig: Enemy ID not implemented: " + ID.ToString());
        }
    }

    public LevelConfig.BehaviorType GetEnemyBehavior(CEnemyManager.ENEMY_TYPE Enemy)
    {
        switch (Enemy)
        {
            case CEnemyManager.ENEMY_TYPE.TYPE_SKELETON:
                return LevelConfig.BehaviorType.Generic;

            case CEnemyManager.ENEMY_TYPE.TYPE_SKELETON_SHOOTER:
                return LevelConfig.BehaviorType.Shooter;

            case CEnemyManager.ENEMY_TYPE.TYPE_ZOMBIE:
                return LevelConfig.BehaviorType.Generic;

            case CEnemyManager.ENEMY_TYPE.TYPE_TROLL:
                return LevelConfig.BehaviorType.Generic;

            case CEnemyManager.ENEMY_TYPE.TYPE_GOBLIN:
                return LevelConfig.BehaviorType.Generic;

            case CEnemyManager.ENEMY_TYPE.TYPE_SERVANT:
                return LevelConfig.BehaviorType.Generic;

            case CEnemyManager.ENEMY_TYPE.TYPE_VAMPIREZOMBIE:
                return LevelConfig.BehaviorType.Generic;

            case CEnemyManager.ENEMY_TYPE.TYPE_GNOME:
                return LevelConfig.BehaviorType.Generic;

            case CEnemyManager.ENEMY_TYPE.TYPE_MINISPIDER:
                return LevelConfig.BehaviorType.Generic;

            case CEnemyManager.ENEMY_TYPE.TYPE_SPIDER:
                return LevelConfig.BehaviorType.Generic;

            case CEnemyManager.ENEMY_TYPE.TYPE_BIG_BAT:
                return LevelConfig.BehaviorType.Shooter;

            case CEnemyManager.ENEMY_TYPE.TYPE_MINIDRAGONSHOOTER:
                return LevelConfig.BehaviorType.Shooter;

            case CEnemyManager.ENEMY_TYPE.TYPE_GHOST_SHOOTER:
                return LevelConfig.BehaviorType.Shooter;

            case CEnemyManager.ENEMY_TYPE.TYPE_TROLL2:
                return LevelConfig.BehaviorType.Shooter;

            case CEnemyManager.ENEMY_TYPE.TYPE_JOKER:
                return LevelConfig.BehaviorType.Shooter;

            case CEnemyManager.ENEMY_TYPE.TYPE_FATZOMBIE:
                return LevelConfig.BehaviorType.FatZombie;

            case CEnemyManager.ENEMY_TYPE.TYPE_FATZOMBIE2:
                return LevelConfig.BehaviorType.FatZombie;

            case CEnemyManager.ENEMY_TYPE.TYPE_GRAVEKEEPER:
                return LevelConfig.BehaviorType.Big;

            case CEnemyManager.ENEMY_TYPE.TYPE_BIGTROLL:
                return LevelConfig.BehaviorType.Big;

            case CEnemyManager.ENEMY_TYPE.TYPE_ARMOR:
                return LevelConfig.BehaviorType.Big;

            case CEnemyManager.ENEMY_TYPE.TYPE_GHOST:
                return LevelConfig.BehaviorType.Ghost;

            case CEnemyManager.ENEMY_TYPE.TYPE_MINIDRAGON:
                return LevelConfig.BehaviorType.Generic;

            default:
                throw new System.NotImplementedException("LevelConfig: Enemy not implemented: " + Enemy.ToString());
        }
    }

    public int GetBossID(CEnemyManager.BOSS_TYPE Boss)
    {
        switch (Boss)
        {
            case CEnemyManager.BOSS_TYPE.TYPE_SARKON:
                return 0x4E4B5253;  // SRKN

            case CEnemyManager.BOSS_TYPE.TYPE_GHOROS:
                return 0x53524847;  // GHRS

            case CEnemyManager.BOSS_TYPE.TYPE_ORNAK:
                return 0x4B4E524F;  // ORNK

            default:
                throw new NotImplementedException("LevelConfig: Boss not implemented: " + Boss.ToString());
        }
    }

    public CEnemyManager.BOSS_TYPE GetBossFromID(int ID)
    {
        switch (ID)
        {
            case 0x4E4B5253:
                return CEnemyManager.BOSS_TYPE.TYPE_SARKON;

            case 0x53524847:
                return CEnemyManager.BOSS_TYPE.TYPE_GHOROS;

            case 0x4B4E524F:
                return CEnemyManager.BOSS_TYPE.TYPE_ORNAK;

            default:
                throw new System.NotImplementedException("LevelConfig: Boss ID not implemented: " + ID.ToString());
        }
    }

    public enum BehaviorType
    {
        Generic,
        Shooter,
        FatZombie,
        Big,
        Ghost
    };
}
