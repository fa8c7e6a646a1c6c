// Snow grains: filtered noise for each step, and for the ghosts on each rec step.
global float x;
global float z;
global float path;
global float ghostx;
global float rec;
global float playheadPos;
global Event positionChange;
global Event ghost;

Noise step => BPF stepFilter => ADSR stepEnv => dac;
Noise trail => BPF ghostFilter => ADSR ghostEnv => dac;
stepEnv.set(2::ms, 40::ms, 0, 1::ms);
ghostEnv.set(2::ms, 40::ms, 0, 1::ms);
0 => int ghostOn;

fun void clock()
{
    while (true) {
        250::ms => now;
        .25 +=> rec;
        if (ghostOn) {
            500 + 3000 * ghostx => ghostFilter.freq;
            ghostEnv.keyOn();
        }
    }
}

fun void toggleGhost()
{
    while (ghost => now) {
        1 - ghostOn => ghostOn;
    }
}

spork ~ clock();
spork ~ toggleGhost();

while (true) {
    positionChange => now;
    x => playheadPos;
    500 + 3000 * x => stepFilter.freq;
    1 + 4 * z => stepFilter.Q;
    stepEnv.keyOn();
}
