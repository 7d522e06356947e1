using UnityEngine;

/// <summary>
/// 각종 방어구 관련 스토리 이름들.
/// </summary>
public class CharacterArmorName
{

}
