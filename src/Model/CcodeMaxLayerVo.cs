/*
 * Plain mutable record pairing a Ccode string with its MaxLayer and MaxDivision counts; the
 * parameterless constructor leaves all fields default.
 */
namespace ELVABEX.MVCS.Model
{
    public class CcodeMaxLayerVo
    {
        public string Ccode;
        public int MaxLayer;
        public int MaxDivision;

        public CcodeMaxLayerVo() 
        {
        }
        
        public CcodeMaxLayerVo(string ccode, int maxLayer, int maxDivision)
        {
            Ccode = ccode;
            MaxLayer = maxLayer;
            MaxDivision = maxDivision;
        }
    }
}
