/*
 * Adds a public English and a private Korean progress label to ProductionBase.
 */
using UnityEngine;

namespace PRODUCTION
{
    public class CollectionProduction : ProductionBase
    {
        public readonly string ProceedingText = "Collecting";
        private readonly string CollectionText = "채집 중";
        
    }
}
