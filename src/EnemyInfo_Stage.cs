/*
 * Fills a stage enemy's stats from the GameInformation tables. Init turns the object name into a
 * spaced display name and finds that name's index in MonsterName. It then reads level, HP, attack
 * range, defence, crit, movement and attack timescales, siege type, event points and experience
 * bonus at that same index. Objects named "hound" keep whatever values they already have.
 */
using System.Text.RegularExpressions;
using UnityEngine;

public class EnemyInfo_Stage : EnemyInfo_Base
{
    public EnemyInfo_Stage(EnemyInfo _pEnemyInfo) : base(_pEnemyInfo) 
    {}

    public override void Init()
    {
        // This is an exact, case-sensitive match on the GameObject name.
        if (!m_pEnemyInfo.gameObject.name.Equals("hound"))
        {
            m_pEnemyInfo.OriginalName = m_pEnemyInfo.name;
            // Inserts a space where a lowercase letter (or the other listed character) is followed
            // by an optional underscore or space and then a capital. For example, "FireGolem" and
            // "Fire_Golem" both become "Fire Golem". That spaced form is the key looked up in
            // MonsterName.
            m_pEnemyInfo.outputName = Regex.Replace(m_pEnemyInfo.name, "([a-z¤¿])[_ ]?([A-Z])", "$1 $2")
                .TrimStart(' ');
            // Every table below is read at this same IndexOf result, so all the Monster tables
            // must stay in the same order as MonsterName. IndexOf returns -1 for a name that is
            // not listed.
            m_pEnemyInfo.EnemyLevel = GameInformation.Monster_Level[GameInformation.MonsterName.IndexOf(m_pEnemyInfo.outputName)];
            m_pEnemyInfo.tempHP = GameInformation.Monster_HP[GameInformation.MonsterName.IndexOf(m_pEnemyInfo.outputName)];
            // The loaded HP seeds the original, current and previous HP alike. tempBossHp is a
            // fifth of it: 1000 HP gives 200.
            m_pEnemyInfo.origEnemyHp = m_pEnemyInfo.tempHP;
            m_pEnemyInfo.tempEnemyHp = m_pEnemyInfo.origEnemyHp;
            m_pEnemyInfo.prevHP = m_pEnemyInfo.origEnemyHp;
            m_pEnemyInfo.tempBossHp = m_pEnemyInfo.origEnemyHp * 0.2f;
            m_pEnemyInfo.tempBaseEnemyAttack = GameInformation.Monster_AttackMin[GameInformation.MonsterName.IndexOf(m_pEnemyInfo.outputName)];
            m_pEnemyInfo.tempMaxEnemyAttack = GameInformation.Monster_AttackMax[GameInformation.MonsterName.IndexOf(m_pEnemyInfo.outputName)];
            m_pEnemyInfo.tempEnemyDEF = GameInformation.Monster_DEF[GameInformation.MonsterName.IndexOf(m_pEnemyInfo.outputName)];
            m_pEnemyInfo.tempCritRate = GameInformation.Monster_CritRate[GameInformation.MonsterName.IndexOf(m_pEnemyInfo.outputName)];
            m_pEnemyInfo.tempCritDamage = GameInformation.Monster_CritDamage[GameInformation.MonsterName.IndexOf(m_pEnemyInfo.outputName)];
            m_pEnemyInfo.GetComponent<EnemyControlEvent>().enemyMoveSpeed = GameInformation.Monster_MovementSpeed[GameInformation.MonsterName.IndexOf(m_pEnemyInfo.outputName)];
            m_pEnemyInfo.GetComponent<EnemyControlEvent>().enemyMoveSpeedTimescale = GameInformation.Monster_MovementSpeedTimescale[GameInformation.MonsterName.IndexOf(m_pEnemyInfo.outputName)];
            m_pEnemyInfo.GetComponent<EnemyControlEvent>().enemyAttackSpeedTimescale = GameInformation.Monster_AttackSpeedTimescale[GameInformation.MonsterName.IndexOf(m_pEnemyInfo.outputName)];
            m_pEnemyInfo.m_nSiegeType = GameInformation.MonsterOfficialLastWave[GameInformation.MonsterName.IndexOf(m_pEnemyInfo.outputName)];
            m_pEnemyInfo.EventPoints = GameInformation.MonsterEventPoints[GameInformation.MonsterName.IndexOf(m_pEnemyInfo.outputName)];
            m_pEnemyInfo.ExperienceBonus = GameInformation.MonsterExperienceBonus[GameInformation.MonsterName.IndexOf(m_pEnemyInfo.outputName)];
        }
    }
}
