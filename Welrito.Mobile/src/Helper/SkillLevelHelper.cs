/*
 * Keeps one skill evaluation integer in Akavache's LocalMachine cache under a fixed key, where -1
 * means nothing is stored. Writes and invalidations are flushed at once. The read-and-invalidate
 * call makes the value one-shot, so a second call returns -1.
 */
using Akavache;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace Welrito.Mobile.Helper
{
    public static class SkillLevelHelper
    {
        private const string SkillEvaluationLocalCacheKey = "SkillEvaluationResult";

        /// <summary>
        /// returns -1 if there was no evaluation
        /// </summary>
        public static async Task<int> GetSkillEvaluationResultAsync()
        {
            try
            {
                // Akavache reports a missing key as KeyNotFoundException, which is turned into -1;
                // a stored -1 looks the same as no entry.
                return await BlobCache.LocalMachine.GetObject<int>(SkillEvaluationLocalCacheKey);
            }
            catch (KeyNotFoundException)
            {
                return -1;
            }
        }

        public static async Task<int> GetSkillEvaluationResultAndInvalidateAsync()
        {
            int skillEvaluationResult = await GetSkillEvaluationResultAsync();
            // The entry is invalidated after the read, so the value read is still returned even
            // though the cache entry is gone.
            await InvalidateSkillEvaluationResultAsync();
            return skillEvaluationResult;
        }

        public static async Task SetSkillEvaluationResultAsync(int skillEvaluationResult)
        {
            await BlobCache.LocalMachine.InsertObject(SkillEvaluationLocalCacheKey, skillEvaluationResult);
            await BlobCache.LocalMachine.Flush();
        }

        private static async Task InvalidateSkillEvaluationResultAsync()
        {
            await BlobCache.LocalMachine.Invalidate(SkillEvaluationLocalCacheKey);
            await BlobCache.LocalMachine.Flush();
        }
    }
}
