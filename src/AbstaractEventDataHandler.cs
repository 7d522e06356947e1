using SimpleJSON;
using UnityEngine;

// Token: 0x020003BC RID: 956
public abstract class AbstaractEventDataHandler : ScriptableObject
{
	// Token: 0x170004E5 RID: 1253
	// (get) Token: 0x06001407 RID: 5127 RVA: 0x00037885 File Offset: 0x00035C85
	// (set) Token: 0x06001408 RID: 5128 RVA: 0x0003788D File Offset: 0x00035C8D
	public int EventID { get; protected set; }

	// Token: 0x170004E6 RID: 1254
	// (get) Token: 0x06001409 RID: 5129 RVA: 0x00037896 File Offset: 0x00035C96
	// (set) Token: 0x0600140A RID: 5130 RVA: 0x0003789E File Offset: 0x00035C9E
	public int EventType { get; protected set; }

	// Token: 0x0600140B RID: 5131
	public abstract void Init(JSONNode infoData, JSONNode userData);
}
