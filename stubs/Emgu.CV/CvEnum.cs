// Stand-in for Emgu CV 2.x (Emgu.CV.CvEnum), done by OpenCvSharp4; the values are OpenCV's.
namespace Emgu.CV.CvEnum
{
    public enum INTER
    {
        CV_INTER_LINEAR = 1
    }

    public enum CHAIN_APPROX_METHOD
    {
        CV_CHAIN_APPROX_SIMPLE = 2
    }

    public enum RETR_TYPE
    {
        CV_RETR_TREE = 3
    }

    public enum HAAR_DETECTION_TYPE
    {
        DO_CANNY_PRUNING = 1
    }
}
