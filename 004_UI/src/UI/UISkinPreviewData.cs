/*
 * Skin preview input: a config ID and a use type that defaults to -1.
 */
namespace UI {
    public class UISkinPreviewData : UIData {
        public int useType = -1;
        public int cfgId;
    }
}
