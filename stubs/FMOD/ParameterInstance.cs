// Stand-in for FMOD Studio's event parameter (FMOD.Studio.ParameterInstance): it keeps its value.
namespace FMOD.Studio
{
    public class ParameterInstance
    {
        private float value;

        public void setValue(float value)
        {
            this.value = value;
        }

        public void getValue(out float value)
        {
            value = this.value;
        }
    }
}
