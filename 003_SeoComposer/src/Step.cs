/*
 * Enumerates steps numbered from 1, so Title implicitly equals 4.
 */
namespace SeoComposer {
    /// <summary>
    /// ステップ
    /// </summary>
    public enum Step {
        Step1 = 1,
        Step2,
        Step3,
        Title
    }
}
